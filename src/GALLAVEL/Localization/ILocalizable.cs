/*
 * Marks objects that RosettaStone.Refresh re-translates after a culture change.
 */
namespace GALLAVEL.Localization
{
    public interface ILocalizable
    {
        void Relocalize();
    }
}
