/*
 * Implements IListOperation in three ways. Each one decides what a single level of a nested loop
 * yields for a given input. The const version ignores the input and yields one fixed value. The
 * zip version yields one value computed from the input. The combinatoric version ignores the input
 * and yields every item of a stored list. StartSettingsHelper nests these to build item
 * combinations.
 */
using DataBaseLib;
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class ConstListOperation<TI, TS> : IListOperation<TI, TS>
    {
        readonly TS S;

        public ConstListOperation(TS s) { S = s; }

        public IEnumerable<TS> Traverse(TI i)
        {
            // Always exactly one item, the same for every input.
            yield return S;
        }
    }

    public class ZipListOperation<TI, TS> : IListOperation<TI, TS>
    {
        readonly Func<TI, TS> Fun;

        public ZipListOperation(Func<TI, TS> fun)
        {
            Fun = fun;
        }

        public IEnumerable<TS> Traverse(TI i)
        {
            // Exactly one item, computed lazily when enumerated.
            yield return Fun(i);
        }
    }

    public class CombinatoricListOperation<TI, TS> : IListOperation<TI, TS>
    {
        readonly List<TS> SList;

        public CombinatoricListOperation(List<TS> sList) { SList = sList; }

        public IEnumerable<TS> Traverse(TI i)
        {
            // Returns the stored list itself, so an empty list makes the enclosing loop yield
            // nothing, and later edits to the list show up.
            return SList;
        }
    }
}
