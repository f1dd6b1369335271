// Plain stand-in for an FDT frame application: the frame's commands on the DTM it placed in its project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using ZallanexPrivateControlInterface.Interop;

namespace FdtFrame
{
	/// <summary>
	/// The commands a frame offers on its DTM, each an FDT call: the user information (Config), compare with a saved instance
	/// loaded in a second DTM, import and export, print (the documentation), information, identification, channels,
	/// parameters, items and the DTM as its own application. Named on the command line (run in this order once the DTM is
	/// started) or picked in the DTM menu:
	///   --import FILE, --setparameters FILE (an FDT DTMParameterSchema document), --controlparameters FILE (a CET frame's control
	///   parameters document, CetControlParameters, handed by SetControlParameters, then GetControlParameters shown), --show WHAT[,WHAT...] (information,
	///   identification, channels, parameters, items, devicecompare), --export FILE, --print FILE, --compare FILE (a file
	///   saved with --save), --application FUNCTIONNAME (the DTM's function as its own window, exited when the frame closes;
	///   the menu starts the device view, function Configuration).
	/// </summary>
	public class Commands
	{
		private const string UserInformation =
			"<FDT xmlns=\"x-schema:FDTUserInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
			"<FDTUserInformation userLevel=\"planningEngineer\" userName=\"frame\" administrator=\"true\" oemService=\"false\" projectName=\"FdtFrame\"/></FDT>";

		/// <summary>The EtherNet/IP protocol, the DTM's only one.</summary>
		private const string ProtocolId = "6cd80f51-019d-4e60-aeac-b10144943b4b";

		private const string ApplicationInvokeId = "application1";

		private readonly DtmWrapper dtm;
		private readonly Frame frame;
		private readonly string channelProtocolId;
		private bool applicationStarted;

		public Commands(DtmWrapper dtm, Frame frame, string channelProtocolId)
		{
			this.dtm = dtm;
			this.frame = frame;
			this.channelProtocolId = channelProtocolId;
			frame.ApplicationClosed += delegate(string invokeId) { this.applicationStarted &= invokeId != ApplicationInvokeId; };
		}

		private static bool Report(string call, bool result)
		{
			Console.WriteLine("frame: " + call + " " + result);
			return result;
		}

		private static void Show(string call, string result)
		{
			Console.WriteLine("frame: " + call + " " + result);
		}

		/// <summary>
		/// Hands the DTM the frame's user information.
		/// </summary>
		public bool Config()
		{
			return Report("Config", this.dtm.Config(UserInformation));
		}

		/// <summary>
		/// Runs the commands named on the command line.
		/// </summary>
		public void Run(Dictionary<string, string> options)
		{
			string value;
			if (options.TryGetValue("--import", out value)) this.Import(value);
			if (options.TryGetValue("--setparameters", out value)) Report("SetParameters", this.dtm.SetParameters(string.Empty, File.ReadAllText(value)));
			if (options.TryGetValue("--controlparameters", out value)) this.SetControlParameters(value);
			if (options.TryGetValue("--show", out value))
			{
				foreach (string what in value.Split(','))
				{
					this.Show(what);
				}
			}
			if (options.TryGetValue("--export", out value)) this.Export(value);
			if (options.TryGetValue("--print", out value)) this.Print(value);
			if (options.TryGetValue("--compare", out value)) this.Compare(value);
			if (options.TryGetValue("--application", out value)) this.StartApplication(value);
		}

		/// <summary>
		/// The DTM menu of the frame.
		/// </summary>
		public ToolStripMenuItem CreateMenu()
		{
			ToolStripMenuItem menu = new ToolStripMenuItem("DTM");
			foreach (string what in new string[] { "information", "identification", "channels", "parameters", "items", "devicecompare" })
			{
				string shown = what;
				menu.DropDownItems.Add(what, null, delegate { this.Show(shown); });
			}
			menu.DropDownItems.Add("Compare with a saved instance...", null, delegate { this.WithFile(new OpenFileDialog(), this.Compare); });
			menu.DropDownItems.Add("Import...", null, delegate { this.WithFile(new OpenFileDialog(), this.Import); });
			menu.DropDownItems.Add("Export...", null, delegate { this.WithFile(new SaveFileDialog(), this.Export); });
			menu.DropDownItems.Add("Print...", null, delegate { this.WithFile(new SaveFileDialog(), this.Print); });
			menu.DropDownItems.Add("Start as application", null, delegate { this.StartApplication("Configuration"); });
			menu.DropDownItems.Add("Exit application", null, delegate { this.ExitApplication(); });
			return menu;
		}

		private void WithFile(FileDialog dialog, Action<string> command)
		{
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				command(dialog.FileName);
			}
		}

		/// <summary>
		/// Writes on the console what the DTM answers to a call asking it information.
		/// </summary>
		public void Show(string what)
		{
			switch (what)
			{
				case "information":
					Show("GetInformation", this.dtm.GetInformation());
					break;
				case "identification":
					Show("GetDeviceIdentificationInformation", this.dtm.GetDeviceIdentificationInformation(string.Empty, ProtocolId));
					break;
				case "channels":
					// As a frame does, the DTM's parameters first (their channel references), then its channels.
					this.dtm.GetParameters(string.Empty);
					IFdtChannelCollection channels = this.dtm.GetChannels();
					Show("GetChannels", channels == null ? "none" : channels.Count.ToString());
					for (int i = 0; channels != null && i < channels.Count; i++)
					{
						object index = i + 1; // a COM collection, 1-based
						IFdtChannel channel = channels.get_Item(ref index);
						Show("channel " + channel.GetChannelPath(), channel.GetChannelParameters(string.Empty, this.channelProtocolId));
					}
					break;
				case "parameters":
					Show("GetParameters", this.dtm.GetParameters(string.Empty));
					break;
				case "items":
					string items = this.dtm.GetItemList();
					Show("GetItemList", items);
					Show("Read", this.dtm.Read(items));
					this.dtm.ItemListRequest(this.frame.NextInvokeId());
					break;
				case "devicecompare":
					Show("Compare (device)", ((IDtmOnlineDiagnosis)this.dtm).Compare());
					break;
				default:
					Console.WriteLine("frame: no command " + what);
					break;
			}
		}

		/// <summary>
		/// Loads the DTM instance saved in the file in a second DTM, and compares the DTM with it.
		/// </summary>
		public void Compare(string savedInstance)
		{
			const string otherTag = "DTM2";
			DtmWrapper other = new ProductDtm();
			((Jigfdt.COMInterop.UCOMIPersistPropertyBag)other).Load(FilePropertyBag.FromFile(savedInstance), null);
			if (Report("Environment " + otherTag, other.Environment(otherTag, new Frame(other, new Panel()))))
			{
				other.SetLanguage(1033);
				IDtmDiagnosis diagnosis = this.dtm;
				Report("InitCompare " + otherTag, diagnosis.InitCompare(otherTag));
				Report("Compare", diagnosis.Compare());
				Report("ReleaseCompare", diagnosis.ReleaseCompare());
			}
			Report("PrepareToRelease " + otherTag, other.PrepareToRelease());
		}

		/// <summary>
		/// Hands the DTM the control parameters of the file as a CET frame does (its private control interface), and writes
		/// those the DTM then answers.
		/// </summary>
		public void SetControlParameters(string path)
		{
			ICetControlDtmCore control = this.dtm;
			bool done;
			control.SetControlParameters(File.ReadAllText(path), out done);
			Report("SetControlParameters " + path, done);
			string controlParameters;
			control.GetControlParameters(string.Empty, out controlParameters, out done);
			Show("GetControlParameters", controlParameters);
		}

		public void Import(string path)
		{
			using (FileComStream stream = new FileComStream(path, FileMode.Open))
			{
				Report("Import " + path, this.dtm.Import(stream));
			}
		}

		public void Export(string path)
		{
			using (FileComStream stream = new FileComStream(path, FileMode.Create))
			{
				Report("Export " + path, this.dtm.Export(stream));
			}
		}

		/// <summary>
		/// Writes the DTM's documentation to the file.
		/// </summary>
		public void Print(string path)
		{
			string documentation = this.dtm.GetDocumentation(
				"<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\"><FDTFunctionCall/></FDT>");
			File.WriteAllText(path, documentation);
			Show("GetDocumentation to " + path, documentation.Length + " characters");
		}

		/// <summary>
		/// Starts the DTM's function (named as in its function list) as an application of its own (its own window).
		/// </summary>
		public void StartApplication(string functionName)
		{
			string functionId = null;
			XmlDocument functions = new XmlDocument();
			functions.LoadXml(this.dtm.GetFunctions(string.Empty));
			foreach (XmlElement function in functions.GetElementsByTagName("Function"))
			{
				if (function.GetAttribute("name") == functionName)
				{
					functionId = function.GetAttribute("functionId");
				}
			}
			if (functionId == null)
			{
				Console.WriteLine("frame: no function " + functionName);
				return;
			}

			string functionCall =
				"<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
				"<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
			this.applicationStarted = Report("StartApplication " + functionName, this.dtm.StartApplication(ApplicationInvokeId, functionCall, "DTM application"));
		}

		/// <summary>
		/// Closes the DTM's application, if started.
		/// </summary>
		public void ExitApplication()
		{
			if (this.applicationStarted)
			{
				this.applicationStarted = !Report("ExitApplication", this.dtm.ExitApplication(ApplicationInvokeId));
			}
		}
	}
}
