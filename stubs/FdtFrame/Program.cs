// Plain stand-in for an FDT frame application: starts the product's DTM the way a frame does.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;

namespace FdtFrame
{
	/// <summary>
	/// FdtFrame [--load FILE] [--save FILE] [--function ID] [--screenshot FILE] [the options of Commands] [--transfer upload,download,...]
	/// [--cet true] [--channel modbustcp]
	/// Creates the DTM, InitNew or Load (from FILE), Environment, InitNew (device type), SetLanguage, lists GetFunctions in
	/// the Functions menu, Config and the commands (Commands), invokes the function named (InvokeFunctionRequest) and shows
	/// its screen, then on closing Saves (to FILE) and PrepareToReleases. With --screenshot the window is saved to FILE and closed once shown.
	/// With --cet the frame hands the DTM its CET frame callback after Environment (a PS3 frame); --channel modbustcp hands it a
	/// Modbus TCP channel instead of the EtherNet/IP one.
	/// </summary>
	public static class Program
	{
		private const string SystemTag = "DTM1";

		private const string DeviceType =
			"<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
			"<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/>" +
			"</DtmDeviceType></FDT>";

		[STAThread]
		public static int Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				options[args[i]] = args[i + 1];
			}

			Form window = new Form();
			window.Text = "FDT frame stand-in";
			// The frame fills the screen's working area, where the DTM's screens have the room their designers gave them.
			window.StartPosition = FormStartPosition.Manual;
			window.Bounds = Screen.PrimaryScreen.WorkingArea;
			Panel host = new Panel();
			host.Dock = DockStyle.Fill;
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem functionsMenu = new ToolStripMenuItem("Functions");
			menu.Items.Add(functionsMenu);
			window.Controls.Add(host);
			window.Controls.Add(menu);
			window.MainMenuStrip = menu;

			ProductDtm dtm = new ProductDtm();
			IDtm idtm = dtm;
			Frame frame = new Frame(idtm, host);

			if (options.ContainsKey("--load"))
			{
				((UCOMIPersistPropertyBag)dtm).Load(FilePropertyBag.FromFile(options["--load"]), null);
			}
			else
			{
				((UCOMIPersistPropertyBag)dtm).InitNew();
			}

			bool started = Report("Environment", idtm.Environment(SystemTag, frame));
			if (started && options.ContainsKey("--cet"))
			{
				Console.WriteLine("frame: SetFrameCallback " + dtm.SetFrameCallback(SystemTag, frame));
			}
			if (started && !options.ContainsKey("--load"))
			{
				started = Report("InitNew", idtm.InitNew(DeviceType));
			}
			if (!started)
			{
				return 1;
			}
			Report("SetLanguage", idtm.SetLanguage(1033));
			// The channel of the frame's communication DTM, to the device at the port of the DevicePort setting.
			string channelProtocol = options.ContainsKey("--channel") && options["--channel"] == "modbustcp" ? CommunicationChannel.ModbusTCPId : CommunicationChannel.EtherNetIPId;
			Report("SetCommunication", idtm.SetCommunication(new CommunicationChannel(int.Parse(ConfigurationManager.AppSettings["DevicePort"]), channelProtocol)));

			MethodInvoker listFunctions = delegate
			{
				string functions = idtm.GetFunctions(string.Empty);
				Console.WriteLine("frame: GetFunctions " + functions);
				functionsMenu.DropDownItems.Clear();
				foreach (KeyValuePair<string, string> function in ReadFunctions(functions))
				{
					string functionId = function.Key;
					functionsMenu.DropDownItems.Add(function.Value, null, delegate { InvokeFunction(idtm, frame, functionId); });
				}
			};
			listFunctions();
			frame.FunctionsChanged += delegate { if (window.IsHandleCreated) window.BeginInvoke(listFunctions); };

			// The frame's user information, then its commands on the DTM: those named on the command line, and the DTM menu.
			Commands commands = new Commands(dtm, frame, channelProtocol);
			commands.Config();
			commands.Run(options);
			menu.Items.Add(commands.CreateMenu());
			Transfers transfers = new Transfers(dtm, frame, window);
			menu.Items.Add(transfers.CreateMenu());
			if (options.ContainsKey("--transfer")) window.Shown += delegate { transfers.Run(options["--transfer"]); };

			if (options.ContainsKey("--function"))
			{
				InvokeFunction(idtm, frame, options["--function"]);
			}

			if (options.ContainsKey("--screenshot"))
			{
				string screenshot = options["--screenshot"];
				Timer timer = new Timer();
				timer.Interval = 2000;
				bool shot = false;
				timer.Tick += delegate
				{
					if (shot)
					{
						// The DTM's dialogs closed at the previous tick, the window closes now.
						timer.Stop();
						window.Close();
						return;
					}
					shot = true;
					using (Bitmap bitmap = new Bitmap(window.Width, window.Height))
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.CopyFromScreen(window.Location, Point.Empty, window.Size);
						bitmap.Save(screenshot, ImageFormat.Png);
					}
					Console.WriteLine("frame: screenshot " + screenshot);
					frame.CloseDialogs();
				};
				window.Shown += delegate { timer.Start(); };
			}

			// The DTM's screen is released while the frame's window still shows it, as a frame closing its document does; the
			// window stays open when the screen refuses (the user cancels the close).
			window.FormClosing += delegate(object sender, FormClosingEventArgs e) { frame.CloseDtmScreen(); e.Cancel = frame.Screen != null; };
			Application.Run(window);
			frame.CloseDtmScreen();
			commands.ExitApplication();

			if (options.ContainsKey("--save"))
			{
				FilePropertyBag bag = new FilePropertyBag();
				((UCOMIPersistPropertyBag)dtm).Save(bag, true, true);
				bag.ToFile(options["--save"]);
				Console.WriteLine("frame: saved to " + options["--save"]);
			}

			Report("PrepareToReleaseCommunication", idtm.PrepareToReleaseCommunication());
			frame.Offline.WaitOne(5000);
			Report("ReleaseCommunication", idtm.ReleaseCommunication());
			Report("PrepareToRelease", idtm.PrepareToRelease());
			return 0;
		}

		private static bool Report(string call, bool result)
		{
			Console.WriteLine("frame: " + call + " " + result);
			return result;
		}

		/// <summary>
		/// Invokes a function of the DTM and shows its screen (unless the DTM has opened it while running the function), as a frame
		/// does for a function picked by the user.
		/// </summary>
		private static void InvokeFunction(IDtm dtm, Frame frame, string functionId)
		{
			string functionCall =
				"<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
				"<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
			object shownScreen = frame.Screen;
			Report("InvokeFunctionRequest " + functionId, dtm.InvokeFunctionRequest(frame.NextInvokeId(), functionCall));
			if (frame.Screen == shownScreen)
			{
				frame.ShowDtmScreen(functionCall);
			}
		}

		/// <summary>
		/// Reads the functions of an FDT function list (DTMFunctionsSchema): their id and name.
		/// </summary>
		private static List<KeyValuePair<string, string>> ReadFunctions(string functions)
		{
			List<KeyValuePair<string, string>> result = new List<KeyValuePair<string, string>>();
			if (string.IsNullOrEmpty(functions))
			{
				return result;
			}
			XmlDocument document = new XmlDocument();
			document.LoadXml(functions);
			foreach (XmlElement element in document.GetElementsByTagName("*"))
			{
				foreach (XmlAttribute attribute in element.Attributes)
				{
					if (attribute.LocalName == "functionId")
					{
						string name = element.GetAttribute("name");
						result.Add(new KeyValuePair<string, string>(attribute.Value, string.IsNullOrEmpty(name) ? attribute.Value : name));
					}
				}
			}
			return result;
		}
	}
}
