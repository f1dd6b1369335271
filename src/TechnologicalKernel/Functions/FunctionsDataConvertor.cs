/*
 * Converts function-call buffers between the FDT XML formats and the PS3 argument and return
 * elements, choosing the conversion by the FunctionsFormatId passed as an Enum. ToPS3 wraps
 * inputs[0] in one element, or copies functionId and operationPhase out of an FDTFunctionCall.
 * ToFdtDtm either returns inputs[0] unchanged or rebuilds an FDTFunctionCall through
 * WriteFunctionCall. Only inputs[0] is read. A format id with no case in the called direction
 * throws ArgumentException.
 */
using System;
using System.Text;
using System.Xml;
using CommonTools.IO;
using TechnologicalKernel.DtmCore;

namespace TechnologicalKernel.Functions
{
	/// <summary>
	/// Translates the function calls between the FDT formats (FDTFunctionCall, DTMFunctionsSchema) and the arguments of the
	/// internal services GetFunctions, InvokeFunctionRequest, EnablePrivateDialog, SetSystemGuiLabel and of the external
	/// services OpenScreen*.
	/// </summary>
	internal class FunctionsDataConvertor : FdtDtmDataConvertor
	{
		public FunctionsDataConvertor(FilesManager filesManager, string systemTag)
			: base(filesManager, systemTag)
		{
		}

		protected override string ToPS3(Enum formatId, string[] inputs)
		{
			switch ((FunctionsFormatId)formatId)
			{
				case FunctionsFormatId.GetFunctionsArgs:
					return WriteElement("GetFunctionsArgs", "operationPhase", inputs[0]);
				case FunctionsFormatId.InvokeFunctionRequestArgs:
					// The element written is named InvokeFunctionArgs rather than after the enum
					// member. Both values are read from the FDTFunctionCall element of the FDT
					// buffer in inputs[0].
					return WriteElement("InvokeFunctionArgs",
					                    "functionId", ReadAttribute(inputs[0], "FDTFunctionCall", "functionId"),
					                    "operationPhase", ReadAttribute(inputs[0], "FDTFunctionCall", "operationPhase"));
				case FunctionsFormatId.EnablePrivateDialogArgs:
					return WriteElement("EnablePrivateDialogArgs", "enabled", inputs[0]);
				case FunctionsFormatId.SetSystemGuiLabelArgs:
					return WriteElement("SetSystemGuiLabelArgs", "label", inputs[0]);
				case FunctionsFormatId.OpenScreenInModalWindowRet:
				case FunctionsFormatId.OpenScreenInEmbbeddedWindowRet:
					// The element is named after the member, for example
					// OpenScreenInModalWindowRet. The success text is lower-cased, so an input of
					// "True" is written as "true".
					return WriteElement(formatId.ToString(), "success", inputs[0].ToLowerInvariant());
				case FunctionsFormatId.OpenScreenMessageInModalWindowRet:
					// The result text is copied as given, without lower-casing.
					return WriteElement(formatId.ToString(), "result", inputs[0]);
				default:
					throw new ArgumentException("No FDT to PS3 conversion for '" + formatId + "'.");
			}
		}

		protected override string ToFdtDtm(Enum formatId, string[] inputs)
		{
			switch ((FunctionsFormatId)formatId)
			{
				case FunctionsFormatId.GetFunctionsRet:
					// The system device answers the function list in the FDT DTMFunctionsSchema format.
					return inputs[0];
				case FunctionsFormatId.OpenScreenInModalWindowArgs:
				case FunctionsFormatId.OpenScreenInEmbbeddedWindowArgs:
					// The attributes are looked up on an element named after the format id, for
					// example OpenScreenInEmbbeddedWindowArgs, so the incoming buffer must use
					// that element name.
					return WriteFunctionCall(ReadAttribute(inputs[0], formatId.ToString(), "functionId"),
					                         ReadAttribute(inputs[0], formatId.ToString(), "operationPhase"));
				case FunctionsFormatId.OpenScreenMessageInModalWindowArgs:
					// The message dialog buffer is handed to the frame as it is.
					return inputs[0];
				default:
					throw new ArgumentException("No PS3 to FDT conversion for '" + formatId + "'.");
			}
		}

		/// <summary>
		/// Writes an FDT function call (DTMFunctionCallSchema).
		/// </summary>
		public static string WriteFunctionCall(string functionId, string operationPhase)
		{
			StringBuilder buffer = new StringBuilder();
			XmlWriter writer = TechnologicalKernel.Shared.CommonTools.CreateXmlWriter(false, buffer);
			// The root and the call element share the DTMFunctionCallSchema namespace. The fct and
			// op declarations on the root let the two attributes below be written with those
			// prefixes.
			writer.WriteStartElement("FDT", "x-schema:DTMFunctionCallSchema.xml");
			writer.WriteAttributeString("xmlns", "fct", null, FunctionsManager.NS_FUNCTION_NAMESPACE);
			writer.WriteAttributeString("xmlns", "op", null, FunctionsManager.NS_OPERATION_PHASE_NAMESPACE);
			writer.WriteStartElement("FDTFunctionCall", "x-schema:DTMFunctionCallSchema.xml");
			writer.WriteAttributeString("functionId", FunctionsManager.NS_FUNCTION_NAMESPACE, functionId);
			// A null phase leaves the attribute out, while an empty string still writes it.
			if (operationPhase != null)
			{
				writer.WriteAttributeString("operationPhase", FunctionsManager.NS_OPERATION_PHASE_NAMESPACE, operationPhase);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();
			// Flushing and closing before reading the builder ensures every end tag has reached
			// the buffer.
			writer.Flush();
			writer.Close();
			return buffer.ToString();
		}
	}
}
