/*
 * Declares an internal contract with two void operations: one takes a target AML path and a
 * reference string, the other takes source and destination paths plus a reference.
 */
using System.Xml.Serialization;
using Ionic.Zip;
using AladdinDriveFunctionServices.Properties;
using System.Security.Cryptography;
using AladdinSystemServices;
using EthernetIpEdsManager;
using ParametersManager;

namespace AladdinDriveFunctionServices.AML
{
    internal interface IAMLGenerator
    {
        void GenerateAMLFile(string amlFilePath, string reference);
        /// <summary>
        /// Source and destination are separate parameters, so callers may pass different paths.
        /// </summary>
        void UpdateAMLFile(string sourceAMLFilePath, string destinationAMLFilePath, string reference);
    }
}
