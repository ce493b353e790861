/*
 * Reports which dislike option was chosen, by index and value, or that the choice was cancelled.
 */
namespace ByteDance.Union
{
    public interface IDislikeInteractionListener
    {
        void OnSelected(int index, string value);

        void OnCancel();
    }
}
