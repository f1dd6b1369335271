using System;
using System.Drawing;
using System.Globalization;
using ArchitectureLayer.Architecture;

namespace DeviceView.CommandPanel.Commands.Generic.Component
{
    /// <summary>
    /// ColorStringDataComponentDefault class.
    /// Class is the inheritancable data component for a controler getting its
    /// value from a string attribut.
    /// This class take care of basical data getting and data setting aspects.
    /// It's designed to respond to a basical need of have a template type 
    /// provider controler via an attribut placed in the coordinator.
    /// The corresponding type is Color.
    /// The string used to store the color components must have the follwing format :
    /// "{0};{1};{2};{3}".
    /// </summary>
    public class ColorStringDataComponentDefault : ValueDataComponentBase<Color>
    {
        #region ColorComponentIds enum type

        /// <summary>
        /// Color component Id type.
        /// </summary>
        public enum ColorComponentIds
        {
            /// <summary>
            /// Alpha channel Id.
            /// </summary>
            Alpha =0,
            /// <summary>
            /// Red component Id.
            /// </summary>
            Red,
            /// <summary>
            /// Green component Id.
            /// </summary>
            Green,
            /// <summary>
            /// Blue component Id.
            /// </summary>
            Blue,
        }

        #endregion

        #region Instance variables

        /// <summary>
        /// Character used to separate the color components.
        /// </summary>
        private readonly char[] colorComponentSeparator = { ';' };

        #endregion
        #region Constants

        #region Constants used to constitute the classname

        /// <summary>
        /// Function name label of the ConvertValueFromString method.
        /// </summary>
        private const string _FunctionNameConvertValueFromString = "ConvertValueFromString";

        #endregion

        #region Constants use in configuration load subsystem

        /// <summary>
        /// ColorStringDataComponentDefault XML node name.
        /// </summary>
        private const string _RootXmlNodeName = "ColorStringDataComponentBaseConfiguration";

        #endregion

        #region Error messages

        /// <summary>
        /// Error message.
        /// {0}-{1} : error while getting the "{2}" color component from the color description "{3}".
        ///  - {0} = class name ;
        ///  - {1} = function name ;
        ///  - {2} = Component to parse ;
        ///  - {3} = color description.
        /// </summary>
        private const string _ErrorMsgCanNotGetColorComponentFromString = "{0}-{1} : error while getting the \"{2}\" color component from the color description \"{3}\".";

        #endregion

        /// <summary>
        /// Number of color componants.
        /// </summary>
        private const int _ColorComponentsCount = 4;

        /// <summary>
        /// Format of a string color.
        /// </summary>
        private const string _ColorFormat = "{0};{1};{2};{3}";

        #endregion

        /// <summary>
        /// ColorStringDataComponentDefault constructor.
        /// </summary>
        /// <param name="kernel">Kernel object.</param>
        public ColorStringDataComponentDefault(IKernel kernel)
            : base(kernel)
        {
            RootXmlReaderProvider.NodeName = _RootXmlNodeName;
        }

        #region ValueDataComponentBase<Color> members


        /// <summary>
        /// Form ValueDataComponentBase class: Compare 2 value of of the template attribut's type (Color).
        /// Method determine if the 2 value are equals.
        /// </summary>
        /// <param name="value1">First value to compare.</param>
        /// <param name="value2">Second value to compare.</param>
        /// <returns>"TRUE" if the values are equals, else "FALSE".</returns>
        public override bool ValuesAreEquals(Color value1, Color value2)
        {
            return value1.Equals(value2);
        }
        /// <summary>
        /// Form ValueDataComponentBase class: Convert a string representing the value into a the template attribut's type (Color).
        /// Method raise an exception when malformed string are provided.
        /// </summary>
        /// <param name="valueString">String representing the value.</param>
        /// <returns>The value of the string converted to Color, "EMPTY" if the string is NULL or empty or hasn't the expected count of components.</returns>
        /// <exception cref="System.FormatException">If the the "valueString" parameter isn't null ("Nothing" in VB.Net) or String.Empty, but don't respect the color componants format.</exception>
        public override Color ConvertValueFromString(string valueString)
        {
            Color returnValue = Color.Empty;

            if (string.IsNullOrEmpty(valueString) == false)
            {
                 string[] colorComponents = valueString.Split(colorComponentSeparator,_ColorComponentsCount);
                
                if (colorComponents.Length == _ColorComponentsCount)
                {
                    string colorComponentString = colorComponents[(int) ColorComponentIds.Red];
                    int red;
                    try
                    {
                        red = int.Parse(colorComponentString);
                    }
                    catch (ArgumentNullException)
                    {
                        throw;
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                    catch(OverflowException)
                    {
                        throw;
                    }


                    colorComponentString = colorComponents[(int)ColorComponentIds.Green];
                    int green;                    
                    try
                    {
                        green = int.Parse(colorComponentString);
                    }
                    catch (ArgumentNullException)
                    {
                        throw;
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                    catch (OverflowException)
                    {
                        throw;
                    }

                    colorComponentString = colorComponents[(int)ColorComponentIds.Blue];
                    int blue;                    
                    try
                    {
                        blue = int.Parse(colorComponentString);
                    }
                    catch (ArgumentNullException)
                    {
                        throw;
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                    catch (OverflowException)
                    {
                        throw;
                    }

                    colorComponentString = colorComponents[(int)ColorComponentIds.Alpha];
                    int alpha;
                    try
                    {
                        alpha = int.Parse(colorComponentString);
                    }
                    catch (ArgumentNullException)
                    {
                        throw;
                    }
                    catch (FormatException)
                    {
                        throw;
                    }
                    catch (OverflowException)
                    {
                        throw;
                        
                    }

                    returnValue = Color.FromArgb(alpha, red, green, blue);

                }

            }
            return returnValue;
        }

        /// <summary>
        /// Convert the color value in a string accordind to its components,
        /// the separator and the format used to store its components.
        /// </summary>
        /// <param name="value">Color value to convert</param>
        /// <returns>String list's value holding the color components.</returns>
        public virtual string ConvertValueToString(Color value)
        {
            return string.Format(CultureInfo.InvariantCulture,
                                 _ColorFormat,
                                 value.A,
                                 value.R,
                                 value.G,
                                 value.B);
        }

        /// <summary>
        /// Convert an attribut value given to a value of the template attribut's type 
        /// (Color).
        /// </summary>
        /// <param name="attributeValue">Attribut value given through to this method.</param>
        /// <returns>Value of the attribut cast to Color or "EMPTY" value in case of the attribut value is NULL / "NOTHING" (VB.Net).</returns>
        protected override Color ConvertValueFromAttributeValue(object attributeValue)
        {
             return ConvertValueFromString(attributeValue != null ? attributeValue.ToString () : null);
        }
        /// <summary>
        /// Convert a value pass through parameter (with templated type) of
        /// the method to a more compatible type for the attribute to store this value.
        /// </summary>
        /// <param name="value">value with converted type.</param>
        /// <returns>Converted value to be stored by the attribute.</returns>
        protected override object ConvertValueToAttributeValue(Color value)
        {
            return ConvertValueToString (value);
        }

        #endregion
    }
}
