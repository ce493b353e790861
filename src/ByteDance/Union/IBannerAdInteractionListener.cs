/*
 * Receives click and show events from a banner ad.
 */
namespace ByteDance.Union
{
    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);
    }
}
