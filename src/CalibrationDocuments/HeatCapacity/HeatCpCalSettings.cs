/*
 * Holds the view settings for the heat capacity calibration results tab and stores them in the
 * fast binary format. FastRead and FastWrite each lock on Key and use the read or write helper,
 * built with this object's type id and version 1, to handle the header. The virtual content
 * methods are called between the helper's pre and post steps. Here those methods read and write
 * nothing, so a stream holds only the header unless a subclass overrides them.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity
{
	public class HeatCpCalSettings : AppViewSettingsBase
	{
		private readonly short objTypeId;

		#region CreateNewGUID
		public HeatCpCalSettings()
			: base(29)
		{
			objTypeId = 13636;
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
		/// Version given to the write helper for the header, and to the read helper together with
		/// the stored version it reports.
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
				// Content is read and PostRead is called only when PreRead accepts the header;
				// FastRead returns that header result, not the result of FastReadContent.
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
