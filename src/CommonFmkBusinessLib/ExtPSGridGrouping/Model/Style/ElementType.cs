/*
 * Converts an attribute's text into an eElementType by enum name, rethrowing any parse failure as
 * ExtGUILibraryException with the attribute path and the original message.
 */
using System;
using ParametersManager.Valorizations.Attributes;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;

namespace CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style
{
    public sealed class ElementType
    {
      	#region Constructors
        /// <summary>
        /// Private constructor so the class is only used through its static Parse.
        /// </summary>
        private ElementType() { }
        #endregion

        #region Static Methods
        public static eElementType Parse(IAttribute element)
        {
            eElementType eRes = default(eElementType);

            try
            {
                // The match is case-sensitive, and numeric text is accepted by Enum.Parse as well.
                eRes = (eElementType)Enum.Parse(typeof(eElementType), element.AsString());
            }
            catch (Exception ex)
            {
                throw new ExtGUILibraryException("ElementType::Parse()", "The '%1' attribute cannot be parsed! (%2)", element.Path, ex.Message);
            }

            return eRes;
        }    
    
        #endregion
    }
}
