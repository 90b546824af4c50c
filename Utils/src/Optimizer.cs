/*
 * Keeps the best-graded object passed to Set, maximizing or minimizing according to the
 * constructor flag. Comparison is strict, so a tie keeps the earlier object.
 */
namespace Utils
{
	public class Optimizer<T>
        where T : class 
    {
        public T BestObj { get; private set; }

        private readonly bool Max;
        private float Grade;

        public Optimizer(bool max)
        {
            this.BestObj = null;
            this.Max = max;
            // Starting at the extreme float means the first Set with a strictly better grade wins.
            if (this.Max) this.Grade = float.MinValue;
            else this.Grade = float.MaxValue;
        }

        public bool Any()
        {
            return BestObj != null;
        }

        public bool SecondIsBetter(float g1, float g2)
        {
            if (Max) return g2 > g1;
            else return g2 < g1;
        }

        public void Set(T obj, float grade)
        {
            if (SecondIsBetter(Grade, grade))
            {
                BestObj = obj;
                Grade = grade;
            }
        }
    }
}
