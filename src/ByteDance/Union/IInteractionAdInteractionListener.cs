/*
 * Receives click, show and dismiss events from an interaction ad.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdInteractionListener
    {
        void OnAdClicked();

        void OnAdShow();

        void OnAdDismiss();
    }
}
