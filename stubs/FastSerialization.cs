// Plain stand-in for the host's fast serialization helpers: a block framed by a header of type
// id, version and byte count, which a reader accepts only for the same type id and a version it
// knows.
using System.IO;

namespace CalroVex.CommonComponents.General.FastSerialization
{
	public interface IFastSerializationLog
	{
		void Log(string message);
	}

	public class FastSerializationWriteHelper2
	{
		private readonly short _objectTypeId;
		private readonly byte _version;
		private readonly BinaryWriter _writer;
		private long _countPosition;

		public FastSerializationWriteHelper2(short objectTypeId, byte version, BinaryWriter writer)
		{
			_objectTypeId = objectTypeId;
			_version = version;
			_writer = writer;
		}

		public void PreWrite()
		{
			_writer.Write(_objectTypeId);
			_writer.Write(_version);
			_countPosition = _writer.BaseStream.Position;
			_writer.Write(0);
		}

		public void PostWrite()
		{
			long end = _writer.BaseStream.Position;
			_writer.BaseStream.Position = _countPosition;
			_writer.Write((int)(end - _countPosition - sizeof(int)));
			_writer.BaseStream.Position = end;
		}
	}

	public class FastSerializationReadHelper2
	{
		private readonly short _objectTypeId;
		private readonly byte _version;
		private readonly BinaryReader _reader;
		private readonly IFastSerializationLog _log;
		private long _end;

		public FastSerializationReadHelper2(short objectTypeId, byte version, BinaryReader reader, IFastSerializationLog log, object owner)
		{
			_objectTypeId = objectTypeId;
			_version = version;
			_reader = reader;
			_log = log;
		}

		public bool PreRead(out byte version, out int byteCount)
		{
			long start = _reader.BaseStream.Position;
			short typeId = _reader.ReadInt16();
			version = _reader.ReadByte();
			byteCount = _reader.ReadInt32();
			_end = _reader.BaseStream.Position + byteCount;
			string why = typeId != _objectTypeId ? "type id " + typeId + " is not " + _objectTypeId
				: version > _version ? "version " + version + " is newer than " + _version : null;
			if (why == null)
			{
				return true;
			}
			_log?.Log(why);
			_reader.BaseStream.Position = start;
			return false;
		}

		public void PostRead()
		{
			_reader.BaseStream.Position = _end;
		}
	}
}
