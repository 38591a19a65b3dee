/*
 * Receives one call per direction: left, right, up or down.
 */
namespace Assets.Scripts.UI
{
    public interface IDirectionListener
    {
        void onLeft();
        void onRight();
        void onUp();
        void onDown();
    }
}
