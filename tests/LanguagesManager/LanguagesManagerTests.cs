/*
 * Starts the kernel from the shipped product database plus a temporary property that declares
 * language 1036. It reads the language manager's current id, changes it through the
 * SetCurrentLanguage internal service, and checks that both the manager and the kernel's UI
 * culture follow.
 */
using System;
using System.IO;
using ArchitectureLayer.Architecture;
using CommonDomain.LanguagesManager;
using CommonTools.IO;
using DriveDtm.Tests.ArchitectureLayer;
using KernelInterfaces.Architecture;
using ProductDatabaseAccess;
using Xunit;

namespace DriveDtm.Tests.LanguagesManager
{
    /// <summary>
    /// The language the frame sets through the system device (063) in the kernel started from the shipped configuration.
    /// </summary>
    public class LanguagesManagerTests
    {
        [Fact]
        public void TheLanguageTheFrameSetsBecomesTheDtmsCulture()
        {
            string testBin = Path.GetDirectoryName(typeof(LanguagesManagerTests).Assembly.Location);
            // The database file is found four directories above the test binaries, under
            // src/TechnologicalKernel/data.
            new ProductDataBaseAccess().AddPropertiesFromFile(Path.Combine(testBin, "../../../../src/TechnologicalKernel/data/DriveDtm.ps3db"));
            // The languages the DTM supports, as its installer declares them.
            string languages = Path.GetTempFileName();
            File.WriteAllText(languages, @"Components\Dtms\DriveDtm\Languages\1036\Help=<HelpFiles/>" + "\n");
            new ProductDataBaseAccess().AddPropertiesFromFile(languages);
            RecordingTechnoLayer technoLayer = new RecordingTechnoLayer();
            IArchiLayer kernel = new Kernel();
            try
            {
                // If Initialize fails, the recorded techno layer messages become the assertion's
                // message.
                Assert.True(kernel.Initialize(technoLayer, technoLayer, "DriveDtm", new FilesManager("DriveDtm")), string.Join(Environment.NewLine, technoLayer.Messages));
                LanguagesManagerBrick languagesManager = (LanguagesManagerBrick)(object)((IKernel)kernel).ElementsProvider.GetElement("ALADDIN#GUIModule#GUIModule.CD.LanguagesManager");
                Assert.Equal("1033", languagesManager.GetCurrentLanguageId());

                string ret = kernel.GetServiceProvider().ExecuteInternalService("SetCurrentLanguage", "<SetCurrentLanguageArgs languageId='1036'/>");

                // The service answers with text; the test only checks that it contains
                // accepted="True".
                Assert.Contains("accepted=\"True\"", ret);
                Assert.Equal("1036", languagesManager.GetCurrentLanguageId());
                Assert.Equal(1036, ((IKernel)kernel).ServicesManager.GetUICulture().LCID);
            }
            finally
            {
                // This release and cleanup run even when an assertion fails, and they remove the
                // temporary language property from the database so that later tests do not see
                // 1036 declared.
                kernel.PrepareToRelease();
                new ProductDataBaseAccess().RemovePropertiesFromFile(languages);
                File.Delete(languages);
            }
        }
    }
}
