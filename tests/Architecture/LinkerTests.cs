/*
 * Tests the linker that binds widget objects to parameter attributes, on a test kernel loaded with
 * the shipped product model. Each test takes the Drive/Settings/NominalSpeed Value attribute and
 * registers a plain object under a path made of the manager's id, "|" and the attribute path. The
 * nested Owner records every notification the linker sends. The tests then change the value from
 * the attribute side or the widget side and check both the attribute and the recorded
 * notifications. Every test unloads its linker at the end.
 */
using System.Collections.Generic;
using System.IO;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using Linker;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Xunit;

namespace DriveDtm.Tests.Architecture
{
    /// <summary>
    /// The Linker binds widgets to the attributes of the parameters managers the kernel runs (028's test kernel,
    /// with 059's shipped model loaded): attribute changes reach the widgets, widget edits reach the attributes.
    /// </summary>
    public class LinkerTests
    {
        /// <summary>
        /// Records (widget, new value) pairs in arrival order, so tests can index them. Entry 0
        /// comes from registration, and later entries come from value changes.
        /// </summary>
        private class Owner : ILinkerOwner
        {
            public readonly List<KeyValuePair<object, object>> Notifications = new List<KeyValuePair<object, object>>();

            public void NotificationLinkedDataHasChanged(object objectId, object newValue)
            {
                Notifications.Add(new KeyValuePair<object, object>(objectId, newValue));
            }
        }

        /// <summary>
        /// xUnit creates a new class instance for each test, so every test starts with an empty
        /// notification list.
        /// </summary>
        private readonly Owner owner = new Owner();

        private static IAttribute LoadModel(PmTestKernel kernel)
        {
            string testBin = Path.GetDirectoryName(typeof(LinkerTests).Assembly.Location);
            // The path climbs four folders from the test assembly's folder into the source tree,
            // so the test depends on that folder layout.
            string model = Path.Combine(testBin, "../../../../src/ParametersManager/data/ParametersManager/ProductModel.xml");
            kernel.ParametersManager.LoadModelFromResource(File.ReadAllText(model), null);
            // The shipped value of this attribute is 1500, as the out-of-range test asserts.
            return kernel.ParametersManager.GetModel("Drive").GetConfiguration("Settings").GetParameter("NominalSpeed").GetAttribute("Value");
        }

        private ILinker LinkWidget(PmTestKernel kernel, object widget, IAttribute speed)
        {
            ILinker linker = new Linker.Linker(owner, (IKernel)kernel.Kernel);
            // The same "id|path" form is used with a model-only path in
            // APathNamingNoParameterIsNotLinked.
            linker.RegisterLink(widget, kernel.ParametersManager.PMId + "|" + speed.Path);
            return linker;
        }

        [Fact]
        public void AWidgetLinkedByPathFollowsItsAttributeAndWritesItBack()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                IAttribute speed = LoadModel(kernel);
                object widget = new object();
                ILinker linker = LinkWidget(kernel, widget, speed);
                Assert.Same(speed, linker.GetLinkedAttribute(widget));
                // Registration alone notifies the owner, sending the attribute's current value.
                Assert.Equal(new KeyValuePair<object, object>(widget, speed.AsObject()), owner.Notifications[0]);

                Assert.True(speed.ChangeFromString(this, "1750"));
                Assert.Equal("1750", owner.Notifications[1].Value.ToString());

                // An edit from the widget side is written to the attribute, and it is still
                // reported back to the owner as notification 2.
                linker.ChangeModelData(widget, "1800");
                Assert.Equal("1800", speed.AsString());
                Assert.Equal("1800", owner.Notifications[2].Value.ToString());
                linker.Unload();
            }
        }

        [Fact]
        public void AWidgetValueOutOfRangeLeavesTheAttributeAsItWas()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                IAttribute speed = LoadModel(kernel);
                object widget = new object();
                ILinker linker = LinkWidget(kernel, widget, speed);

                // The attribute refuses 40000. It keeps 1500, and no notification follows the
                // registration one.
                linker.ChangeModelData(widget, "40000");

                Assert.Equal("1500", speed.AsString());
                Assert.Single(owner.Notifications);
                linker.Unload();
            }
        }

        [Fact]
        public void AnUnlinkedWidgetIsNoLongerNotified()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                IAttribute speed = LoadModel(kernel);
                object widget = new object();
                ILinker linker = LinkWidget(kernel, widget, speed);

                // After unregistering, a change to the attribute must neither reach the owner nor
                // keep the widget linked.
                linker.UnRegisterLink(widget);
                Assert.True(speed.ChangeFromString(this, "1750"));

                Assert.Null(linker.GetLinkedAttribute(widget));
                Assert.Single(owner.Notifications);
                linker.Unload();
            }
        }

        [Fact]
        public void APathNamingNoParameterIsNotLinked()
        {
            using (PmTestKernel kernel = new PmTestKernel(null, null, null))
            {
                IAttribute speed = LoadModel(kernel);
                object widget = new object();
                ILinker linker = new Linker.Linker(owner, (IKernel)kernel.Kernel);

                // The path names only the model and no attribute. Nothing is linked, and not even
                // the registration notification is sent.
                linker.RegisterLink(widget, kernel.ParametersManager.PMId + "|MDL#Drive");

                Assert.Null(linker.GetLinkedAttribute(widget));
                Assert.Empty(owner.Notifications);
                linker.Unload();
            }
        }
    }
}
