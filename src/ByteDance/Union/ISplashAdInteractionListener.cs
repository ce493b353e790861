/*
 * Receives the click, show, skip and time-over events of a splash ad.
 */
namespace ByteDance.Union
{
    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);

        void OnAdSkip();

        void OnAdTimeOver();
    }
}
