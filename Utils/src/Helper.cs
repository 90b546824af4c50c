/*
 * Collects static helpers in several groups: easing curves over 0..1, composable frame-step
 * processes, collection traversal and dictionary shortcuts, weighted and unweighted random picks,
 * clamping, floor-based division and modulo, and list synchronization. A process is a
 * ProcessDelegate that the caller invokes repeatedly with the time since the last call until it
 * returns true. Delay creates the leaf processes, while Sequence, WaitAll and WithProcess wrap
 * them into larger ones. The only state is local counters and enumerators captured in closures, so
 * every returned process is single-use. The random helpers draw from a caller-supplied Random, so
 * a seeded instance from CreateRandom gives repeatable results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Utils
{
    public static class Helper
    {

        #region Interpolate

        /// <summary>
        /// Receives the time elapsed since the previous call, which Delay accumulates, and returns
        /// true once the process has finished.
        /// </summary>
        public delegate bool ProcessDelegate(float elapse);


        public static float Trivial(float a)
        {
            return a;
        }

        public static float Square(float a)
        {
            return a * a;
        }

        public static float Cube(float a)
        {
            return a * a * a;
        }

        /// <summary>
        /// Ease-out curve with slope 2 at a=0 and 0 at a=1; for example, a=0.5 gives 0.75.
        /// </summary>
        public static float Slow(float a)
        {
            return a * (2.0f - a);
        }


        /// <summary>
        /// Despite its name, this is the polynomial 3a²−2a³, not a sine: 0→0, 0.5→0.5, 1→1, with
        /// zero slope at both ends.
        /// </summary>
        public static float Sin(float a)
        {
            return -2.0f * a * a * a + 3.0f * a * a;
        }

        /// <summary>
        /// Parabola that is 0 at a=0 and a=1 and peaks at 1 when a=0.5, so it rises and falls back
        /// over the range.
        /// </summary>
        public static float Impulse(float a)
        {
            return -4.0f * a * a + 4.0f * a;
        }

        /// <summary>
        /// Derivative of Impulse: 4 at a=0, 0 at a=0.5 and −4 at a=1.
        /// </summary>
        public static float ImpulseDerivation(float a)
        {
            return -8.0f * a + 4.0f;
        }



        /// <summary>
        /// Cosine ease-in-out, (1−cos πa)/2: 0→0, 0.5→0.5, 1→1.
        /// </summary>
        public static float Cos(float a)
        {
            return (float)((1 - Math.Cos(Math.PI * a)) / 2);
        }


        /// <summary>
        /// Derivative of Cos, (π/2)·sin πa, which is largest (π/2) at a=0.5 and zero at both ends.
        /// </summary>
        public static float CosDet(float a)
        {
            return (float)(Math.Sin(Math.PI * a) * Math.PI / 2);
        }

        #endregion

        /// <summary>
        /// Runs the processes one after another, moving on when the current one returns true. The
        /// enumerator is advanced once here, at creation time, so a lazy sequence produces its
        /// first process before the first tick.
        /// </summary>
        public static ProcessDelegate Sequence(this IEnumerable<ProcessDelegate> processList)
        {
            var processEnumerator = processList.GetEnumerator();
            processEnumerator.MoveNext();
            return elapse =>
            {
                // A null Current, as from an empty list or a null entry, counts as finished.
                if (processEnumerator.Current == null)
                    return true;

                if (processEnumerator.Current(elapse))
                {
                    // The next process is only selected here; it first receives time on the
                    // following call, so the tick that finished the previous process is not passed
                    // on. The sequence reports true only when nothing remains.
                    var result = processEnumerator.MoveNext();
                    if (!result)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            };
        }

        /// <summary>
        /// The processes are copied once, so later changes to the source do not affect the returned
        /// delegate.
        /// </summary>
        public static ProcessDelegate WaitAll(this IEnumerable<ProcessDelegate> processList)
        {
            var list = processList.ToList();
            return (float elapse) =>
            {
                bool finishProcesses = true;
                // Every process is called on every tick, even one that already returned true, so
                // each must tolerate further calls. The result is true only on a tick where all of
                // them report true.
                foreach (var p in list)
                    if (p(elapse) == false)
                        finishProcesses = false;

                return finishProcesses;
            };
        }

        /// <summary>
        /// The action receives the same elapse value and runs before the wrapped process on each
        /// call.
        /// </summary>
        public static ProcessDelegate WithProcess(this ProcessDelegate processDelegate, Action<float> action)
        {
            return elapse =>
            {
                action(elapse);
                return processDelegate(elapse);
            };
        }


        /// <summary>
        /// The counter lives in the closure, so each returned delegate times just one delay. The
        /// comparison is strict: with time 1 and ticks of 0.5, the calls return false, false, then
        /// true.
        /// </summary>
        public static ProcessDelegate Delay(float time)
        {
            var curTime = 0f;
            return elapse =>
            {
                curTime += elapse;
                return curTime > time;
            };
        }


        /// <summary>
        /// process(0f) runs immediately at construction, before any tick. Later calls pass
        /// curTime/time, which can exceed 1 on the last tick; for example, time 1 with ticks of 0.6
        /// gives 0.6, then 1.2.
        /// </summary>
        public static ProcessDelegate Delay(float time, Action<float> process)
        {
            var curTime = 0f;
            process(0f);
            return elapse =>
            {
                curTime += elapse;
                process(curTime / time);
                return curTime > time;
            };
        }



        /// <summary>
        /// Calls the action once for each neighbouring pair produced by TraversePair.
        /// </summary>
        public static void ForeachPair<T>(this List<T> list, Action<T, T> action)
        {
            foreach (var c in list.TraversePair())
                action(c.First, c.Second);
        }


        /// <summary>
        /// Yields consecutive pairs by index, so [a,b,c] gives (a,b) and (b,c); a list with fewer
        /// than two items yields nothing.
        /// </summary>
        public static IEnumerable<Cortege2<T, T>> TraversePair<T>(this List<T> list)
        {
            for (int i = 0; i < list.Count - 1; i++)
                yield return new Cortege2<T, T>(list[i], list[i + 1]);
        }

        /// <summary>
        /// Pairs each item with its zero-based position in enumeration order.
        /// </summary>
        public static IEnumerable<ObjectIndexPair<T>> TraverseWithIndex<T>(this IEnumerable<T> list)
        {
            var index = 0;
            foreach (var e in list)
            {
                yield return new ObjectIndexPair<T>(e, index);
                index++;
            }
        }


        /// <summary>
        /// Treats the dictionary as a multimap, creating the list on the first value for a key.
        /// </summary>
        public static void AddValue<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
                dictionary.Add(key, new List<TValue>());
            dictionary[key].Add(value);
        }

        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue result;
            if (dictionary.TryGetValue(key, out result))
                return result;
            else
                return defaultValue;
        }

        /// <summary>
        /// The factory runs only on a miss, and its result is not stored in the dictionary.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> defaultValueFunc)
        {
            TValue value;
            if (dictionary.TryGetValue(key, out value))
                return value;
            else
                return defaultValueFunc();
        }

        /// <summary>
        /// A missing key counts as 0, so the first increment of 3 stores 3.
        /// </summary>
        public static void IncrementValue<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int increment)
        {
            dictionary[key] = dictionary.GetValue(key, 0) + increment;
        }


        /// <summary>
        /// Each position i takes an element picked uniformly from indices i..n−1, which may be
        /// itself, then swaps; this is the Fisher–Yates shuffle.
        /// </summary>
        public static void Shuffle<T>(this List<T> list, Random random)
        {
            var n = list.Count;
            foreach (var i in Enumerable.Range(0, n))
            {
                var r = random.Next(i, n);
                T temp = list[i];
                list[i] = list[r];
                list[r] = temp;
            }
        }

        /// <summary>
        /// Keeps the current best item and replaces it only when compare(newCost, bestCost) is
        /// true. param is evaluated once per item. With a strict "less" comparison, costs 3, 1, 1
        /// select the item at index 1, because ties keep the earlier item. An empty sequence
        /// throws.
        /// </summary>
        public static T OptimizeStrict<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, bool> compare)
        {
            var result = default(T);
            var init = false;
            var cost = default(Y);
            foreach (var i in list)
            {
                if (!init)
                {
                    init = true;
                    result = i;
                    cost = param(result);
                }
                else
                {
                    var costNew = param(i);
                    if (compare(costNew, cost))
                    {
                        result = i;
                        cost = costNew;
                    }
                }
            }

            if (!init)
                throw new Exception("Optimizer. List is empty");

            return result;
        }

        /// <summary>
        /// Returns the item whose cost compares Less than every earlier best; among equal costs,
        /// the first one wins.
        /// </summary>
        public static T MinimizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return list.OptimizeStrict(param, (x, y) => compare(x, y) == CompareResult.Less);
        }

        /// <summary>
        /// Returns the item whose cost compares Greater than every earlier best; among equal costs,
        /// the first one wins.
        /// </summary>
        public static T MaximizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return list.OptimizeStrict(param, (x, y) => compare(x, y) == CompareResult.Greater);
        }

        /// <summary>
        /// Same selection, using the cost type's own Less method.
        /// </summary>
        public static T Minimize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param)
            where Y : ICompare<Y>
        {
            return list.OptimizeStrict(param, (x, y) => x.Less(y));
        }

        public static T Maximize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param)
             where Y : ICompare<Y>
        {
            return list.OptimizeStrict(param, (x, y) => x.Greater(y));
        }

        public static void Repeat(int count, Action action)
        {
            for (int i = 0; i < count; i++)
                action();
        }



        /// <summary>
        /// Wraps the value in a one-element array.
        /// </summary>
        public static IEnumerable<T> Singleton<T>(this T value)
        {
            return new T[] { value };
        }

        public static List<T> SingletonList<T>(this T value)
        {
            return new List<T>() { value };
        }

        /// <summary>
        /// Without a predicate, this returns true for an empty sequence; with one, it returns true
        /// when no item matches.
        /// </summary>
        public static bool NotExist<T>(this IEnumerable<T> list, Func<T, bool> func = null)
        {
            if (func != null)
                return !list.Any(func);
            else
                return !list.Any();
        }

        /// <summary>
        /// alpha 0 gives x1 and 1 gives x2, with no clamping; alpha 0.25 between 10 and 20 gives
        /// 12.5.
        /// </summary>
        public static float Interpolate(this float alpha, float x1, float x2)
        {
            return x2 * alpha + x1 * (1 - alpha);
        }

        public static float Interpolate(double alpha, float x1, float x2)
        {
            return (float)(x2 * alpha + x1 * (1 - alpha));
        }

        /// <summary>
        /// Maps step alpha of alphaMax evenly spaced steps onto x1..x2; alphaMax 5 with alpha 2
        /// gives the midpoint. A single step returns x2.
        /// </summary>
        public static float Interpolate(int alpha, int alphaMax, float x1, float x2)
        {
            if (alphaMax == 1)
                return x2;
            else
                return Interpolate(InterpolateAlpha(alpha, alphaMax), x1, x2);
        }

        /// <summary>
        /// Divides by alphaMax−1 so that the last step, alphaMax−1, maps to exactly 1; the alphaMax
        /// 1 branch avoids dividing by zero.
        /// </summary>
        public static float InterpolateAlpha(int alpha, int alphaMax)
        {
            if (alphaMax == 1)
                return 1;
            else
                return (float)alpha / (float)(alphaMax - 1);
        }

        /// <summary>
        /// Inverse of Interpolate: value 12.5 between 10 and 20 gives 0.25. When x1 equals x2,
        /// float division produces infinity or NaN.
        /// </summary>
        public static float BackInterpolate(float value, float x1, float x2)
        {
            return ((value - x1) / (x2 - x1));
        }

        /// <summary>
        /// Draws c in [0, total) and subtracts weights in enumeration order until c falls inside
        /// one. With {a:1, b:3}, c=2 skips a, becomes 1, and picks b. If no key is picked, for
        /// example when the dictionary is empty or all weights are zero, it throws.
        /// </summary>
        public static A GetRandom<A>(this Dictionary<A, int> dictionary, Random random)
        {
            var value = dictionary.Sum(pair => pair.Value);
            var c = random.Next(0, value);

            foreach (var pair in dictionary)
            {
                if (c < pair.Value)
                    return pair.Key;

                c -= pair.Value;
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Float version of the weighted pick; c is NextDouble scaled to [0, total).
        /// </summary>
        public static T GetRandomWithWeight<T>(this Dictionary<T, float> dictionary, Random random)
        {
            var value = dictionary.Sum(pair => pair.Value);
            var c = random.NextDouble() * value;

            foreach (var pair in dictionary)
            {
                if (c < pair.Value)
                    return pair.Key;

                c -= pair.Value;
            }

            throw new InvalidOperationException();
        }


        /// <summary>
        /// Picks a uniform index; an empty list makes the indexing throw.
        /// </summary>
        public static TA GetRandom<TA>(this List<TA> list, Random random)
        {
            if (list.Count == 1)
                return list[0];

            var r = random.Next(list.Count);
            return list[r];
        }

        /// <summary>
        /// Returns a random item and removes it from the list. Remove deletes the first element
        /// equal to the picked one, which may sit at a lower index than r when duplicates exist.
        /// </summary>
        public static A PeekRandom<A>(this List<A> list, Random random)
        {
            if (list.Count == 0)
                throw new Exception("Try to peek random from empty list");

            if (list.Count == 1)
            {
                var result = list[0];
                list.Clear();
                return result;
            }
            else
            {
                var r = random.Next(list.Count);
                var result = list[r];
                list.Remove(result);
                return result;
            }
        }

        /// <summary>
        /// The seed comes from the current UTC ticks, so two calls within the same tick produce
        /// identical sequences.
        /// </summary>
        public static Random CreateRandom()
        {
            return new Random(RoundSeed(DateTime.UtcNow.Ticks));
        }

        public static Random CreateRandom(DateTime time)
        {
            return new Random(RoundSeed(time.Ticks));
        }

        /// <summary>
        /// Keeps only the remainder modulo 100,000,000, so the seed fits in an int.
        /// </summary>
        public static int RoundSeed(long seed)
        {
            return (int)(seed % 100000000L);
        }

        /// <summary>
        /// Sign multiplier: true gives −1, false gives 1.
        /// </summary>
        public static int InverseCoef(bool c)
        {
            if (c)
                return -1;
            else
                return 1;
        }

        /// <summary>
        /// Floors toward negative infinity: 2.7 gives 2 and −0.1 gives −1. The plain cast already
        /// floors non-negative values.
        /// </summary>
        public static int SmartFloor(this double value)
        {
            if (value >= 0)
                return (int)value;
            else
                return (int)Math.Floor(value);
        }

        /// <summary>
        /// Returns the first entry in enumeration order that satisfies the predicate, or null when
        /// none does.
        /// </summary>
        public static Cortege2<TKey, TValue> FindKeyValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            foreach (var item in dict)
            {
                if (predicate(item))
                    return new Cortege2<TKey, TValue>(item.Key, item.Value);
            }
            return null;
        }

        public static void Swap<T>(ref T variable1, ref T variable2)
        {
            var temp = variable1;
            variable1 = variable2;
            variable2 = temp;
        }

        /// <summary>
        /// The converter receives both key and value; keys are copied unchanged, so Add cannot meet
        /// a duplicate.
        /// </summary>
        public static Dictionary<int, T2> ToDictionary3<T1, T2>(this Dictionary<int, T1> dict, Func<int, T1, T2> convert)
        {
            var map = new Dictionary<int, T2>();
            foreach (var e in dict)
            {
                map.Add(e.Key, convert(e.Key, e.Value));
            }
            return map;
        }

        /// <summary>
        /// getFunc runs before every condition check, including the first, so the condition always
        /// sees freshly fetched state; the action runs between fetches.
        /// </summary>
        public static void StrangeLoop1(Action getFunc, Func<bool> condition, Action action)
        {
            getFunc();
            while (condition())
            {
                action();
                getFunc();
            }
        }



        /// <summary>
        /// Pairs items by position and stops at the end of the shorter sequence.
        /// </summary>
        public static IEnumerable<Cortege2<T1, T2>> Zip<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2)
        {
            var e2 = list2.GetEnumerator();
            foreach (var e1 in list1)
            {
                if (e2.MoveNext())
                    yield return new Cortege2<T1, T2>(e1, e2.Current);
                else
                    yield break;
            }
        }

        public static void LimitUp<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) > 0)
                value = limit;
        }

    

        public static void LimitUp(ref float value, float limit)
        {
            if (value > limit)
                value = limit;
        }

        /// <summary>
        /// Clamps value and moves the excess into value2, so their sum is kept: value 12, limit 10
        /// gives value 10 and adds 2 to value2.
        /// </summary>
        public static void LimitUp(ref int value, ref int value2, int limit)
        {
            if (value > limit)
            {
                var difference = value - limit;
                
                value = limit;
                value2 += difference;
            }
        }

        public static void LimitDown<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) < 0)
                value = limit;
        }

        public static void LimitDown(ref float value, float limit)
        {
            if (value < limit)
                value = limit;
        }

        /// <summary>
        /// Applies the lower bound first, so when limitDown exceeds limitUp, the result is limitUp.
        /// </summary>
        public static void LimitDownUp<T>(ref T value, T limitDown, T limitUp) where T : IComparable<T>
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }

        public static void LimitDownUp(ref float value, float limitDown, float limitUp)
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }


        /// <summary>
        /// Pairs items by index. Items of list2 beyond list1's length go to missyncFunc, and extra
        /// items of list1 are left untouched.
        /// </summary>
        public static void SyncList<T1, T2>(List<T1> list1, IEnumerable<T2> list2,
                                            Action<T1, T2, int> syncFunc, Action<T2> missyncFunc)
        {
            foreach (var e in list2.TraverseWithIndex())
            {
                if (e.Index < list1.Count)
                {
                    syncFunc(list1[e.Index], e.Object, e.Index);
                }
                else
                {
                    missyncFunc(e.Object);
                }
            }
        }

        /// <summary>
        /// For each logic object, this updates the first GUI item matchFunc accepts, or creates and
        /// appends one; a newly created item is not passed to syncFunc. Afterwards, GUI items
        /// matched by no logic object are removed from the list and then destroyed.
        /// </summary>
        public static void SyncList<TLogic, TGui>(
            List<TLogic> list1, List<TGui> list2Mutable, Func<TLogic, TGui, bool> matchFunc,
            Action<TLogic, TGui> syncFunc,
            Func<TLogic, TGui> createFunc, Action<TGui> destroyFunc)
        {


            foreach (var obj1 in list1)
                if (list2Mutable.Any(gui => matchFunc(obj1, gui)))
                {
                    var gui = list2Mutable.First(g => matchFunc(obj1, g));
                    syncFunc(obj1, gui);
                }
                else
                {
                    var gui = createFunc(obj1);
                    list2Mutable.Add(gui);
                }

            // Materialized first, because removing from list2Mutable while enumerating it would
            // throw.
            var listOutTime = list2Mutable.Where(obj2 => !list1.Any(obj1 => matchFunc(obj1, obj2))).ToList();

            foreach (var obj in listOutTime)
            {
                list2Mutable.Remove(obj);
                destroyFunc(obj);
            }

        }

        /// <summary>
        /// Never ends; the caller must bound it, for example with Take.
        /// </summary>
        public static IEnumerable<int> TraverseInteger(int start = 0)
        {
            var curIndex = start;
            while (true)
                yield return curIndex++;
        }

        /// <summary>
        /// Gives a result in 0..y−1 for positive y, even for negative x: −1 mod 3 gives (3−1)%3 =
        /// 2, and −3 mod 3 gives 0.
        /// </summary>
        public static int Mod(int x, int y)
        {
            if (x >= 0)
                return x % y;
            else
                return (y - (-x % y)) % y;
        }

        /// <summary>
        /// Built on floor division: Mod(−0.5, 2) takes Div = −1, giving −0.5 + 2 = 1.5.
        /// </summary>
        public static float Mod(float x, float y)
        {
            var c = Div(x, y);
            return x - c * y;
        }

        /// <summary>
        /// Division
        /// For -0.1f is -1, also 0 and 0.1f is 0
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static int Div(float x, float y)
        {
            if (x >= 0)
                return (int)(x / y);
            else
                return (int)Math.Floor(x / y);
        }

        /// <summary>
        /// Floor division for positive y: −1/3 gives −(0)/3 − 1 = −1, and −4/3 gives −(3)/3 − 1 =
        /// −2.
        /// </summary>
        public static int Div(int x, int y)
        {
            if (x >= 0)
                return x / y;
            else
                return -(-x - 1) / y - 1;
        }

        /// <summary>
        /// Treats negative ints as "no value" and 0 or above as a value, matching HasValue below.
        /// </summary>
        public static bool IsNothing(this int x)
        {
            return x < 0;
        }

        public static bool HasValue(this int x)
        {
            return x >= 0;
        }

        /// <summary>
        /// A count of zero or less returns an empty string.
        /// </summary>
        public static string Repeat(this string s, int count)
        {
            var b = "";
            foreach (var e in Enumerable.Range(0, count))
            {
                b += s;
            }

            return b;
        }

        /// <summary>
        /// Indentation made of ". " repeated; 3 gives ". . . ".
        /// </summary>
        public static string Offset(int count)
        {
            return Repeat(". ", count);
        }


        /// <summary>
        /// count is the number of items to keep: a list of 10 with count 3 loses 7 randomly chosen
        /// items.
        /// </summary>
        public static void RemoveRandom<T>(this List<T> list, Random random, int count)
        {
            var targetRemoving = list.Count - count;
            if (targetRemoving > 0)
            {
                foreach (var e in Enumerable.Range(0, targetRemoving))
                {
                    var k = random.Next(0, list.Count);
                    list.RemoveAt(k);
                }
            }
        }

        public static IEnumerable<int> Traverse(this int value)
        {
            return Enumerable.Range(0, value);
        }

        /// <summary>
        /// Counts down from value−1 to 0; 3 yields 2, 1, 0.
        /// </summary>
        public static IEnumerable<int> TraverseBack(this int value)
        {
            for (int i = value - 1; i >= 0; i--)
                yield return i;
        }

        /// <summary>
        /// Each item is inserted at the front of a new list, which reverses the order.
        /// </summary>
        public static IEnumerable<T> ReversedList<T>(this IEnumerable<T> list)
        {
            var result = new List<T>();
            foreach (var e in list)
            {
                result.Insert(0, e);
            }

            return result;
        }

        /// <summary>
        /// onRemove is called for each matching item inside RemoveAll, while the list is being
        /// compacted.
        /// </summary>
        public static void RemoveFromList<T>(this List<T> list, Func<T, bool> predicate, Action<T> onRemove)
        {
            list.RemoveAll(obj =>
            {
                if (predicate(obj))
                {
                    onRemove(obj);
                    return true;
                }
                else
                    return false;
            });
        }

        public static string Envelope(this string text)
        {
            return string.Format("'{0}'", text);
        }


        public static float InverseProgress(this float x)
        {
            return 1 - x;
        }

        /// <summary>
        /// Pads to at least two digits: 7 gives "07", and 123 stays "123"; negative values throw.
        /// </summary>
        public static string Digit2(this int value)
        {
            if (value < 0)
                throw new Exception();

            if (value < 10)
                return "0" + value;
            else
                return value.ToString();

        }

        /// <summary>
        /// Pads to at least three digits: 5 gives "005" and 42 gives "042"; negative values throw.
        /// </summary>
        public static string Digit3(this int value)
        {
            if (value < 0)
                throw new Exception();

            if (value < 10)
                return "00" + value;
            else if (value < 100)
                return "0" + value;
            else
                return value.ToString();
        }

        /// <summary>
        /// Duplicates collapse into one entry.
        /// </summary>
        public static HashSet<T> ToHashSet<T>(this IEnumerable<T> list)
        {
            var set = new HashSet<T>();
            foreach (var e in list)
                set.Add(e);
            return set;
        }


        /// <summary>
        /// Same behaviour as RemoveFromList, taking a Predicate instead of a Func.
        /// </summary>
        public static void RemoveAll<T>(this List<T> list, Predicate<T> cond, Action<T> onRemove)
        {
            list.RemoveAll(r =>
            {
                if (cond(r))
                {
                    onRemove(r);
                    return true;
                }
                else
                    return false;
            });
        }
    }
}
