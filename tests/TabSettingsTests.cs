/*
 * Writes T1 calibration settings, then one marker byte, and reads them back: heat capacity
 * settings refuse the T1 header and leave the position unchanged, while T1 settings accept it and
 * consume exactly their own bytes.
 */
using System.IO;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.HeatCapacity;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.T1;
using Xunit;

namespace CalroVex.Mercury.DSCUI.Tests
{
	public class TabSettingsTests
	{
		[Fact]
		public void SettingsRoundTripTheirHeaderAndRefuseAnotherType()
		{
			var stream = new MemoryStream();
			new T1CalSettings().FastWrite(new BinaryWriter(stream), null);
			// The marker shows where the T1 data ends.
			stream.WriteByte(42);
			stream.Position = 0;
			var reader = new BinaryReader(stream);

			Assert.False(new HeatCpCalSettings().FastRead(reader, null, null));
			// The refused read leaves the stream at 0, so the same reader can try the next type.
			Assert.Equal(0, stream.Position);
			Assert.True(new T1CalSettings().FastRead(reader, null, null));
			Assert.Equal(42, reader.ReadByte());
		}
	}
}
