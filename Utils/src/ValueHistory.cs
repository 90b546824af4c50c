/*
 * Pairs a value of any type with a float Elapse field in a mutable struct.
 */
namespace Utils
{
    public struct ValueHistory<T>
    {
        public T Value;
        public float Elapse;
    } 
}
