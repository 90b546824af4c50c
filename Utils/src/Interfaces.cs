/*
 * Declares shared contracts: a three-way comparison result with an undefined case, a binary-writer
 * callback, a process-status flag, factories for cell coordinates and a value getter.
 */
using System.IO;

namespace Utils
{
    public enum CompareResult
    {
        Less,
        Equal, 
        Greater,
        Undef
    }

    public delegate void MemoryWriter(BinaryWriter memoryStream);

    public interface ICompare<T>
    {
        CompareResult Compare(T other);
    }

    public enum MoveableProcessType
    {
        StartProcess = 1,
        SkipProcess = 2,
        /// <summary>
        /// Aliases share values, so Immediately, ForUrgent and SkipProcess cannot be told apart at
        /// runtime.
        /// </summary>
        Immediately = SkipProcess,
        ForUrgent = SkipProcess,
        ForNormal = StartProcess,
        Priority = StartProcess
    }

    public interface IProcessStatus
    {
        bool Ended { get; }
    }

    public interface ICellCoord<out T>
    {
        T Create(int column, int row);
        int GetColumn();
        int GetRow();
    }

    public interface IGetValue<T>
    {
        T Get();
    }
}
