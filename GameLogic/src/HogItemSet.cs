/*
 * Declares HogItemSet as a SetInfo1 of itself, passing 3 and 0 to the base constructor.
 */
namespace GameLogic
{
    public class HogItemSet : SetInfo1<HogItemSet>
    {
        public HogItemSet()
            : base(3, 0)
        {
        }
    }
}
