/*
 * Holds a value with an IsNull flag, which is set by whichever constructor ran.
 */
namespace Utils
{
	public class Ref<T>
    {
        public T Value;
        public bool IsNull;

        public Ref()
        {
            IsNull = true;
        }

        public Ref(T value)
        {
            Value = value;
            IsNull = false;
        }
    }
}
