/*
 * Receives either a load error code and message or the loaded banner ad.
 */
namespace ByteDance.Union
{
    public interface IBannerAdListener
    {
        void OnError(int code, string message);

        void OnBannerAdLoad(BannerAd ad);
    }
}
