using System.Collections.Generic;

namespace GameLogic
{
    /// <summary>
    /// The choices one input gives in a cross product.
    /// </summary>
    public interface IListOperation<TI, TS>
    {
        IEnumerable<TS> Traverse(TI i);
    }
}
