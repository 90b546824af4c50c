/*
 * Declares HogItemGroupSet as a SetInfo1 of itself, passing int.MaxValue and 0 to the base.
 */
namespace GameLogic
{
    public class HogItemGroupSet : SetInfo1<HogItemGroupSet>
    {
        public HogItemGroupSet()
            : base(int.MaxValue, 0)
        {
        }
    }
}
