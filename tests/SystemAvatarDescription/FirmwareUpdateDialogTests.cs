/*
 * Runs the firmware update function from start to end through the frame's dialog request and
 * checks the file the user downloads. The test invokes FirmwareUpdateService; the DTM asks the
 * frame to open a dialog, and the frame hosts the DTM's control in a modal form. Once the form is
 * shown, a background task finds the package tree, waits for it to fill, picks the first package,
 * clicks Download, answers the save dialog with Chosen, waits for the file and closes the form.
 * The test then compares that file with the package stored under the temp folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.SystemAvatarDescription
{
    /// <summary>
    /// The firmware update dialog (045), opened by the drive's function FirmwareUpdateService in the frame's dialog window.
    /// </summary>
    public class FirmwareUpdateDialogTests
    {
        /// <summary>The frame's side of the dialog: shown modally as the frame shows it; the user downloads the package listed
        /// into a file and closes the dialog.</summary>
        private class FrameDownloadingThePackage : DtmWrapperTests.Frame, IFdtActiveX2
        {
            /// <summary>
            /// Must be set before the dialog opens, since Init hands it to the control.
            /// </summary>
            public ProductDtm Dtm;
            public string Chosen;

            public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                using (HMIActiveX screen = new HMIActiveX())
                using (Form dialog = new Form())
                {
                    Assert.True(((IDtmActiveXControl)screen).Init("dialog1", functionCall, Dtm));
                    screen.Dock = DockStyle.Fill;
                    dialog.Controls.Add(screen);
                    // ShowDialog blocks this thread in the modal loop, so the user's steps run on
                    // a task and reach the controls only through Invoke or BeginInvoke.
                    dialog.Shown += delegate { Task.Run(() => Download(dialog, screen)); };
                    dialog.ShowDialog();
                    // Runs after the form has closed and ShowDialog has returned.
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                }
                return true;
            }

            private void Download(Form dialog, Control screen)
            {
                Func<Control, Control[]> all = null;
                // Declared null first so the lambda can call itself; it returns every descendant,
                // each parent before its children.
                all = control => control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child))).ToArray();
                TreeView packages = (TreeView)dialog.Invoke(new Func<TreeView>(() => all(screen).OfType<TreeView>().Single()));
                // Polls up to 200 times at 50 ms, about 10 seconds, for the tree to list packages;
                // after a timeout it goes on, and the steps after it fail.
                for (int wait = 0; wait < 200 && (int)dialog.Invoke(new Func<int>(() => packages.Nodes.Count)) == 0; wait++)
                {
                    Thread.Sleep(50);
                }
                // The package listed picked, then Download: its save dialog answered with the file.
                dialog.BeginInvoke(new MethodInvoker(() =>
                {
                    packages.SelectedNode = packages.Nodes.Cast<TreeNode>().FirstOrDefault();
                    // BeginInvoke rather than Invoke: the click opens a modal save dialog, so
                    // Invoke would not return until that dialog closed, and ChooseFile on this
                    // thread is what closes it.
                    all(screen).OfType<Button>().Single(button => button.Text == "Download").PerformClick();
                }));
                FunctionServicesTests.ChooseFile(Chosen);
                // Waits up to about 10 seconds for the download to create the file.
                for (int wait = 0; wait < 200 && !File.Exists(Chosen); wait++)
                {
                    Thread.Sleep(50);
                }
                // Closing on the form's thread ends ShowDialog in OpenDialogActiveXControlRequest.
                dialog.Invoke(new MethodInvoker(dialog.Close));
            }
        }

        [Fact]
        public void DownloadCopiesTheFirmwarePackageIntoTheFileChosen()
        {
            using (FunctionServicesTests.Desktop desktop = new FunctionServicesTests.Desktop())
            {
                FrameDownloadingThePackage frame = new FrameDownloadingThePackage { Chosen = Path.Combine(desktop.Folder, "package.zip") };
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm);
                using (OnlineServicesTests.UpdateServerAsProxy())
                {
                    FunctionServicesTests.Invoke(dtm, "FirmwareUpdateService");
                    bool success;
                    // Waits up to 30 seconds for the function to finish; on timeout TryTake
                    // returns false and the test fails.
                    Assert.True(frame.FinishedFunctions.TryTake(out success, 30000));
                }

                // The package the download copied, as stored under the temp folder.
                string downloaded = Path.Combine(Path.GetTempPath(), "CyneTro/Packages/ZIP/TeSysIslandFirmware_2.1.0/TeSysIsland_2.1.0.zip");
                Assert.Equal(File.ReadAllBytes(downloaded), File.ReadAllBytes(frame.Chosen));
                Assert.True(dtm.PrepareToRelease());
            }
        }
    }
}
