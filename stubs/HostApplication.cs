// Plain stand-in for the host application that loads the DSC UI module: the application object
// (MainApp.App) with its in-memory preferences, user level and instrument, the graph views it
// opens for a document, its notifications (written to the console) and the view settings base.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.PublicInterfaces.Utils.Enums
{
	public enum NotificationLevel { Warning }
}

namespace CalroVex.Utils
{
	/// <summary>A lower value is a more privileged level.</summary>
	public enum UserLevel { UserLevelQC = 2, AdvancedUser = 3 }

	public interface IUserPrefs
	{
		object GetUserSetting(string name, object defaultValue);
		void SetUserSetting(string name, object value);
	}

	public interface IApplicationService
	{
		UserLevel UserLevel { get; }
	}

	public interface IMainApp
	{
		IUserPrefs Prefs { get; }
		UserLevel UserLevel { get; }
	}

	public interface IAppDoc
	{
		IEnumerable<object> PhysicalViews { get; }
	}

	public interface IDocViewApp
	{
		void AddGraphView(IAppDoc doc, List<Guid> zoneIds, GraphAxisDefaultsCollection axisDefaults);
	}

	public interface IAppViewSettings
	{
	}

	public interface IOptionsPanel
	{
		string PanelName { get; }
		Control ParentControl { get; set; }
		bool Validate();
		bool SaveDataChanges(bool allPanelsBeforeSucceeded);
	}

	public static class MainApp
	{
		public static IMainApp App { get; set; }
	}

	public static class MainAppNotify
	{
		public static void NotifyDialog(NotificationLevel level, int id, string message, object owner, bool modal, bool remember, object tag)
		{
			Console.WriteLine("notify {0} {1}: {2}", level, id, message);
		}
	}

	public class UserPrefs : IUserPrefs
	{
		private readonly Dictionary<string, object> _settings = new Dictionary<string, object>();

		public object GetUserSetting(string name, object defaultValue)
		{
			object value;
			return _settings.TryGetValue(name, out value) ? value : defaultValue;
		}

		public void SetUserSetting(string name, object value)
		{
			_settings[name] = value;
		}
	}

	/// <summary>The application object: preferences, user level, the connected instrument and graph views.</summary>
	public class HostApplication : IMainApp, IApplicationService, IDocViewApp, IHasInstrument
	{
		private readonly UserPrefs _prefs = new UserPrefs();

		public IUserPrefs Prefs { get { return _prefs; } }
		public UserLevel UserLevel { get; set; } = UserLevel.AdvancedUser;
		public IInstrument Instrument { get; set; }

		public void AddGraphView(IAppDoc doc, List<Guid> zoneIds, GraphAxisDefaultsCollection axisDefaults)
		{
			var document = (CalibrationDocument)doc;
			document.Views.Add(new GraphView(document, zoneIds, axisDefaults));
		}
	}

	public abstract class AppViewSettingsBase : IAppViewSettings
	{
		protected AppViewSettingsBase(int id)
		{
		}

		protected object Key { get; } = new object();

		public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			return true;
		}

		public virtual void FastWrite(BinaryWriter writer, object o)
		{
		}
	}
}

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>Axis slot to variable: slot 0 is the x axis, slot 2 the y axis.</summary>
	public class GraphAxisDefaultsCollection
	{
		public Dictionary<int, Guid> Variables { get; } = new Dictionary<int, Guid>();

		public void AddVariable(int axisSlot, Guid variable)
		{
			Variables[axisSlot] = variable;
		}
	}
}
