/*
 * Declares no members and, unlike IBlockInteractor, does not extend IInteractor.
 */
namespace UiKit.BinocularToast
{
    public interface IBinocularToastInteractor
    {
    }
}
