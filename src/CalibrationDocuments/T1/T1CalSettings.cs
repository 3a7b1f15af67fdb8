/*
 * Holds the view settings for the T1 calibration results tab and stores them in the fast binary
 * format. Reads and writes lock on Key and wrap the content in a header handled by the helpers,
 * using this class's type id and version 1. The content methods are virtual and empty here, so
 * only the header is written or checked until a subclass fills them in.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.T1
{
	public class T1CalSettings : AppViewSettingsBase
	{
		private readonly short objTypeId;

		#region CreateNewGUID
		public T1CalSettings()
			: base(60)
		{
			objTypeId = 13637;
		}
		#endregion

		private short ObjectTypeId
		{
			get
			{
				return objTypeId;
			}
		}

		/// <summary>
		/// Version written into the header by FastWrite and passed to the read helper along with
		/// the stored one.
		/// </summary>
		private byte Version
		{
			get
			{
				return 1;
			}
		}

		/// <param name="reader"></param>
		/// <param name="log"></param>
		/// <param name="o"></param>
		/// <returns></returns>
		public override bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			lock (this.Key)
			{
				var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
				byte thisVersion;
				int thisByteCount;
				bool headerOk = helper.PreRead(out thisVersion, out thisByteCount);
				// FastReadContent and PostRead run only for an accepted header; the caller learns
				// only whether the header passed.
				if (headerOk == true)
				{
					FastReadContent(reader, log, thisVersion, thisByteCount, o);
					helper.PostRead();
				}
				return headerOk;
			}
		}

		/// <param name="writer"></param>
		/// <param name="o"></param>
		public override void FastWrite(BinaryWriter writer, object o)
		{
			lock (this.Key)
			{
				var helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
				helper.PreWrite();
				FastWriteContent(writer, o);
				helper.PostWrite();
			}
		}

		/// <param name="reader"></param>
		/// <param name="log"></param>
		/// <param name="thisVersion"></param>
		/// <param name="thisByteCount"></param>
		/// <param name="o"></param>
		/// <returns></returns>
		protected virtual bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
		{
			return true;
		}

		/// <param name="writer"></param>
		/// <param name="o"></param>
		protected virtual void FastWriteContent(BinaryWriter writer, object o)
		{
		}
	}
}
