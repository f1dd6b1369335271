/*
 * Holds an in-memory tree for an AML file: the file name and type, a list of
 * additional-information entries, and one instance hierarchy. The hierarchy holds internal
 * elements, and each element can hold further elements, typed attributes and an optional external
 * interface. The types only store data: building the tree is left to callers, who create each
 * object and add it to its parent's list themselves. Child objects keep a reference back to their
 * owning model or hierarchy.
 */
namespace AladdinDriveFunctionServices.AML
{
    internal class AMLFileModel : object
    {

        /// <summary>
        /// XML Schema built-in type names, each carrying the "xs:" prefix, meant as values for
        /// Attribute.DataType. They are static fields, so no model instance is needed to read them.
        /// </summary>
        public static class AMLDataType
        {
            public static string String = "xs:string";
            public static string Int = "xs:int";
            public static string Boolean = "xs:boolean";
            public static string UnsignedInt = "xs:unsignedInt";
            public static string DateTime = "xs:dateTime";
        }

        /// <summary>
        /// None is the enum's zero value, so it is what a new model reports until Type is assigned.
        /// </summary>
        public enum FileType
        {
            None,
            ProfiNet,
            ProfiBus
        }

        /// <summary>
        /// Created empty by the constructor, so it is never null on a new model. Entries are not
        /// added automatically; callers must add each AdditionalInformation they create.
        /// </summary>
        public System.Collections.Generic.List<AMLFileModel.AdditionalInformation> listAdditionalInfo;

        /// <summary>
        /// Left null by the constructor, so code that walks elements must check for null or assign
        /// a hierarchy first.
        /// </summary>
        public AMLFileModel.InstanceHierarchy instanceHierarchy;

        /// <summary>
        /// The constructor does not set this, so it stays FileType.None until a caller assigns it.
        /// </summary>
        public AMLFileModel.FileType Type;

        public string FileName;

        public AMLFileModel(string fileName)
        {
            this.FileName = fileName;
            this.listAdditionalInfo = new System.Collections.Generic.List<AMLFileModel.AdditionalInformation>();
            this.instanceHierarchy = null;
        }
        /// <summary>
        /// Carries only a name plus the owning model. Creating one does not register it in that
        /// model's listAdditionalInfo.
        /// </summary>
        internal sealed class AdditionalInformation : object
        {

            private string _name;

            private AMLFileModel _model;

            public string Name
            {
                get
                {
                    return this._name;
                }
            }

            public AdditionalInformation(AMLFileModel model, string name)
            {
                this._model = model;
                this._name = name;
            }
        }
        /// <summary>
        /// Root of the element tree. ListInternalElements holds only the top-level elements, and
        /// deeper levels live in each element's own ListInternalElements, so the tree can be any
        /// depth.
        /// </summary>
        internal sealed class InstanceHierarchy : object
        {

            private string _name;

            private AMLFileModel _model;

            internal System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement> ListInternalElements;

            public InstanceHierarchy(AMLFileModel model, string name)
            {
                this._model = model;
                this._name = name;
                this.ListInternalElements = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement>();
            }

            public string Name
            {
                get
                {
                    return this._name;
                }
            }
            /// <summary>
            /// Every constructor creates both lists empty, so child and attribute lists are never
            /// null on a new element. Only the first constructor records the owning hierarchy, and
            /// only the third records an external interface. When Id is omitted it is stored as an
            /// empty string.
            /// </summary>
            internal sealed class InternalElement : object
            {

                private string _name;

                private string _id;

                internal System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement> ListInternalElements;

                internal System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement.Attribute> ListAttributes;

                /// <summary>
                /// Stays null for elements built with the second or third constructor unless
                /// assigned later through this internal field.
                /// </summary>
                internal AMLFileModel.InstanceHierarchy _hierarchy;

                internal string _supportedRoleClass;

                /// <summary>
                /// Stays null unless the element was built with the third constructor or the field
                /// is assigned directly.
                /// </summary>
                internal AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface _externalInterface;

                public string SupportedRoleClass
                {
                    get
                    {
                        return this._supportedRoleClass;
                    }
                }

                public InternalElement(AMLFileModel.InstanceHierarchy hierarchy, string name, string supportedRoleClass, string Id = "")
                {
                    this._id = Id;
                    this._hierarchy = hierarchy;
                    this._name = name;
                    this._supportedRoleClass = supportedRoleClass;
                    this.ListInternalElements = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement>();
                    this.ListAttributes = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement.Attribute>();
                }

                public InternalElement(string name, string supportedRoleClass, string Id = "")
                {
                    this._id = Id;
                    this._name = name;
                    this._supportedRoleClass = supportedRoleClass;
                    this.ListInternalElements = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement>();
                    this.ListAttributes = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement.Attribute>();
                }

                public InternalElement(string name, string supportedRoleClass, AMLFileModel.InstanceHierarchy.InternalElement.ExternalInterface externalInterface, string Id = "")
                {
                    this._id = Id;
                    this._name = name;
                    this._supportedRoleClass = supportedRoleClass;
                    this._externalInterface = externalInterface;
                    this.ListInternalElements = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement>();
                    this.ListAttributes = new System.Collections.Generic.List<AMLFileModel.InstanceHierarchy.InternalElement.Attribute>();
                }

                public string Name
                {
                    get
                    {
                        return this._name;
                    }
                }

                public string ID
                {
                    get
                    {
                        return this._id;
                    }
                }
                /// <summary>
                /// One typed value on an element. DataType is normally one of the AMLDataType
                /// names.
                /// </summary>
                internal sealed class Attribute : object
                {

                    public string Name;

                    public string DataType;

                    public string Value;

                    public string DefaultValue;

                    public string RefSemantic;

                    /// <summary>
                    /// Fills Value, DefaultValue and RefSemantic with string.Empty rather than
                    /// null, so new Attribute("x", AMLDataType.Int) yields Value "" with type
                    /// "xs:int".
                    /// </summary>
                    public Attribute(string name, string dataType)
                    {
                        this.Name = name;
                        this.DataType = dataType;
                        this.Value = string.Empty;
                        this.DefaultValue = string.Empty;
                        this.RefSemantic = string.Empty;
                    }

                    public Attribute(string name, string dataType, string value)
                    {
                        this.Name = name;
                        this.DataType = dataType;
                        this.Value = value;
                        this.DefaultValue = string.Empty;
                        this.RefSemantic = string.Empty;
                    }

                    /// <summary>
                    /// Stores all five arguments as given, so null values passed here stay null,
                    /// unlike in the shorter constructors.
                    /// </summary>
                    public Attribute(string name, string dataType, string value, string defaultValue, string refSemantic)
                    {
                        this.Name = name;
                        this.DataType = dataType;
                        this.Value = value;
                        this.DefaultValue = defaultValue;
                        this.RefSemantic = refSemantic;
                    }
                }
                /// <summary>
                /// Names an interface of an element together with the path of the base class it
                /// refers to. Both fields are public and can be changed after construction.
                /// </summary>
                internal sealed class ExternalInterface : object
                {

                    public string Name;

                    public string RefBaseClassPath;

                    public ExternalInterface(string name, string refBaseClassPath)
                    {
                        this.Name = name;
                        this.RefBaseClassPath = refBaseClassPath;
                    }
                }
            }
        }
    }
}
