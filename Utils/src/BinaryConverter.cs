/*
 * Converts a fixed family of types derived from T to and from a tagged binary format. Each message
 * is a four-byte global label, then one byte naming the concrete type, then that type's payload.
 * The constructor numbers the types in list order and then calls the subclass's AddReaderWriter,
 * which must register a writer and a reader for every listed type through AddReaderWriter<P>;
 * otherwise construction throws. Serialize writes with the first registered type the object is an
 * instance of. Deserialize checks the label, maps the byte back to a type and runs that type's
 * reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Utils {
	public abstract class BinaryConverter<T> {
		readonly Dictionary<byte, Type> ByteToType = new Dictionary<byte, Type>();
		readonly Dictionary<Type, byte> TypeToByte = new Dictionary<Type, byte>();
		readonly Dictionary<Type, Action<BinaryWriter, object>> WriterDictionary = new Dictionary<Type, Action<BinaryWriter, object>>();
		readonly Dictionary<Type, Func<BinaryReader, T>> ReaderDictionary = new Dictionary<Type, Func<BinaryReader, T>>();
		readonly int GlobalLabel;
		protected BinaryConverter(int globalLabel, params Type[] typeList) {
			GlobalLabel = globalLabel;
			// Type bytes are 0, 1, 2… in list order, so both ends of a connection must list the
			// same types in the same order. A type listed twice makes Add throw.
			byte byteCount = 0;
			foreach (var type in typeList) {
				ByteToType.Add(byteCount, type);
				TypeToByte.Add(type, byteCount);
				byteCount++;
			}
			// This is a virtual call made from the base constructor, so it runs before the
			// subclass constructor body and cannot rely on fields that body sets.
			AddReaderWriter();

			foreach (var type in typeList) {
				if (!WriterDictionary.ContainsKey(type) || !ReaderDictionary.ContainsKey(type))
					throw new Exception($"Undefined readerWriter for type {type.Name}");
			}
		}

		protected abstract void AddReaderWriter();

		public void AddReaderWriter<P>(Action<BinaryWriter, P> writerAction, Func<BinaryReader, T> readerFunc)
		where P : T {
			// The writer is wrapped so it can be stored untyped and called with the object cast
			// back to P. The key is exactly typeof(P).
			WriterDictionary.Add(typeof(P), (binaryWriter, obj) => writerAction.Invoke(binaryWriter, ((P)obj)));
			ReaderDictionary.Add(typeof(P), readerFunc);
		}

		public MemoryStream Serialize(T obj) {
			var memoryStream = new MemoryStream();
			Serialize(obj, new BinaryWriter(memoryStream));
			return memoryStream;
		}

		public void Serialize(T obj, BinaryWriter writer) {
			if (!TypeToByte.Any(t => (t.Key.IsInstanceOfType(obj)))) throw new Exception($"Can not serialize type '{obj.GetType().Name}'. Write code to {GetType().Name}.");

			// Matching uses IsInstanceOfType, so a subclass of a listed type is written with the
			// byte and writer of whichever matching entry the dictionary enumerates first.
			var typeObj = TypeToByte.FirstOrDefault(t => t.Key.IsInstanceOfType(obj));
			var byteObj = typeObj.Value;
			var type = typeObj.Key;
			// BinaryWriter writes the int as four bytes, low byte first, which is the layout
			// ReadInt expects.
			writer.Write(GlobalLabel);
			writer.Write(byteObj);
			WriterDictionary[type](writer, obj);
		}

		public MemoryWriter GetMemoryWriter(T obj) => new MemoryWriter(memoryStream => Serialize(obj, memoryStream));
		public T Deserialize(byte[] data) => Deserialize(new BinaryReader(new MemoryStream(data)));
		public T Deserialize(BinaryReader reader) {
			int readLabel = ReadInt(reader);
			if (readLabel != GlobalLabel) throw new Exception($"Message global label is {readLabel} but expected {GlobalLabel}");

			byte byteObject = reader.ReadByte();
			if (!ByteToType.ContainsKey(byteObject))
				throw new Exception($"Can not deserialize message. Write code to {GetType().Name}.");

			var type = ByteToType[byteObject];
			return ReaderDictionary[type](reader);
		}

		protected void Write(BinaryWriter writer, string text) => writer.Write(text);
		protected void Write(BinaryWriter writer, long value) => writer.Write(value);
		/// <summary>
		/// Lists and dictionaries are written as an int count followed by their elements; the Read
		/// helpers below expect exactly this layout.
		/// </summary>
		protected void Write(BinaryWriter writer, List<int> list) {
			writer.Write(list.Count);
			foreach (var element in list) {
				writer.Write(element);
			}
		}

		protected void Write(BinaryWriter writer, List<string> list) {
			writer.Write(list.Count);
			foreach (var element in list) {
				writer.Write(element);
			}
		}

		protected void Write(BinaryWriter writer, Dictionary<int, int> dictionary) {
			writer.Write(dictionary.Count);
			foreach (var pair in dictionary) {
				writer.Write(pair.Key);
				writer.Write(pair.Value);
			}
		}

		/// <summary>
		/// Strings use BinaryWriter's length-prefixed encoding.
		/// </summary>
		protected string ReadString(BinaryReader reader) => reader.ReadString();
		protected long ReadLong(BinaryReader reader) => reader.ReadInt64();
		protected bool ReadBool(BinaryReader reader) => reader.ReadBoolean();
		protected int ReadInt(BinaryReader reader) {
			byte[] buffer = new byte[4];
			for (int i = 0; i < 4; ++i) {
				buffer[i] = reader.ReadByte();
			}

			// Rebuilds the int from four bytes, low byte first. For example, bytes 01 02 00 00
			// give ((0*256+0)*256+2)*256+1 = 513. Under C#'s default unchecked arithmetic, FF FF
			// FF FF wraps to -1.
			return ((buffer[3] * 256 + buffer[2]) * 256 + buffer[1]) * 256 + buffer[0];
		}

		protected List<int> ReadListInt(BinaryReader reader) {
			var count = ReadInt(reader);
			var list = new List<int>();
			// A negative count makes Enumerable.Range throw ArgumentOutOfRangeException.
			foreach (var i in Enumerable.Range(0, count)) {
				list.Add(ReadInt(reader));
			}

			return list;
		}

		protected List<string> ReadListString(BinaryReader reader) {
			var count = ReadInt(reader);
			var list = new List<string>();
			foreach (var i in Enumerable.Range(0, count)) {
				list.Add(ReadString(reader));
			}

			return list;
		}

		protected Dictionary<int, int> ReadDictionary(BinaryReader reader) {
			var count = ReadInt(reader);
			var result = new Dictionary<int, int>();
			foreach (var i in Enumerable.Range(0, count)) {
				var key = ReadInt(reader);
				var value = ReadInt(reader);
				// A key that appears twice in the data makes Add throw.
				result.Add(key, value);
			}

			return result;
		}
	}
}
