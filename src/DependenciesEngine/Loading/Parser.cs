/*
 * Reads an XML dependencies document and turns it into Dependency objects grouped by group name.
 * The document has a Definitions section of named, parameterized patterns and an Applications
 * section. Each Applications entry either references a pattern by name and supplies attribute or
 * constant arguments, or describes a condition and its actions inline. The reader only moves
 * forward, and each child element goes to a helper through ReadSubtree, so the Definitions pass
 * must finish first and AppRef entries are resolved against the dictionary it returns. Attributes,
 * constants and operations come from the DataProvider, and the defaultProviderId field set from
 * the Applications element serves every later attribute that names no provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture;
using DependenciesEngine.Runtime;
using Action = DependenciesEngine.Runtime.Action;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Loading
{
    /// <summary>
    /// Builds an in memory representation of an xml dependencies file.
    /// </summary>
    class Parser
    {
        #region FIELDS

        /// <summary>
        /// Relative path that the kernel turns into an absolute one before validation settings are
        /// built; without a kernel it is never used.
        /// </summary>
        const string DEPENDENCIES_SCHEMA_PATH = @".\data\schemas\CommonFmk\CommonDomain\DependenciesEngine\Dependencies.xsd";

        #region Xml data
        const string XML_PATTERN_REF_ATTRIBUTE = "ref";
        const string XML_CONSTANT_ELT = "Constant";
        const string XML_ATTRIBUTE_ELT = "Attribute";
        const string XML_GROUP_ATT = "group";
        const string XML_CONSTANT_TYPE_ATT = "type";
        const string XML_CONSTANT_VALUE_ATT = "value";
        const string XML_PROVIDER_ATT = "provider";
        const string XML_PATH_ATT = "path";
        const string XML_ATTRIBUTE_NODE = "Attribute";
        const string XMl_OPERATION_NODE = "Operation";
        #endregion Xml data

        /// <summary>
        /// Default attributes providerId.
        /// </summary>
        string defaultProviderId;

        /// <summary>
        /// Responsible for managing IParametersManagerPort instances.        
        /// </summary>
        readonly DataProvider provider;

        /// <summary>
        /// Values and data manager.
        /// </summary>
        IKernel kernel;

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor.
        /// </summary>		
        public Parser(DataProvider provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// Only this constructor sets the kernel. With the one-argument constructor, ParseFromFile
        /// returns null and ParseBuffer(string) reads without schema settings.
        /// </summary>
        public Parser(DataProvider provider, IKernel kernel)
        {
            this.kernel = kernel;
            this.provider = provider;
        }

        #endregion CONSTRUCTORS

        /// <summary>
        /// Throws when ParseApplication has not yet read a defaultProvider attribute. The value
        /// stays on the instance, so a later document without that attribute reuses the earlier
        /// one.
        /// </summary>
        string GetDefaultProviderId()
        {
            if (this.defaultProviderId == null)
            {
                throw new Exception("The default attributes providerId is null.");
            }
            return this.defaultProviderId;
        }

        #region PARSING_METHODS

        /// <summary>
        /// Parse the given dependencies file 
        /// </summary>
        /// <param name="path">the path from witch to load the dependencies.</param>
        /// <param name="groupId">The Id of the group the dependencies belongs to.</param>
        /// <returns>A list of mapped Dependency, dependent on there's group.</returns>
        public IDictionary<string,List<Dependency>> ParseFromFile(string path, string groupId)
        {
            // Stays null when no kernel is set, so callers get null rather than an exception.
            IDictionary<string, List<Dependency>> dependencies = null;
            XmlReader inputReader = null;
            try
            {   
                //init
                if (this.kernel != null)
                {
                    XmlReaderSettings xmlSetting = this.kernel.FilesManager.BuildXmlReaderSettings(this.kernel.GetFullAbsoluteDataPath(null, DEPENDENCIES_SCHEMA_PATH), null);
                    inputReader = this.kernel.FilesManager.BuildXmlReader(path, xmlSetting);                    
                    //go to the init markup tag
                    dependencies = ParseBuffer(inputReader, groupId);
                }
            }
            finally
            {
                // Cleanup runs only when a reader was created; the files manager's zip file is
                // released before the reader is closed.
                if (inputReader != null)
                {
                    kernel.FilesManager.DisposeZipFile();
                    inputReader.Close();
                }
            }
            return dependencies;
        }

        /// <summary>
        /// Parse the String reference on a dependency file buffer.         
        /// </summary>
        /// <param name="dependenciesBuffer">The buffer contains the dependency file in a string</param>
        /// <param name="groupId">The Id of the group the dependencies belongs to.</param>
        /// <returns>A list of mapped Dependency, dependent on there's group.</returns>		
        public IDictionary<string, List<Dependency>> ParseBuffer(string dependenciesBuffer, string groupId)
        {
            XmlReaderSettings xmlSetting = null;
            if (this.kernel != null)
            {
                xmlSetting = this.kernel.FilesManager.BuildXmlReaderSettings(this.kernel.GetFullAbsoluteDataPath(null, DEPENDENCIES_SCHEMA_PATH), null);
            }
            // Without a kernel the settings are null and XmlReader.Create uses its defaults, so no
            // schema validation takes place.
            XmlReader input = XmlReader.Create(new StringReader(dependenciesBuffer), xmlSetting);
            return ParseBuffer(input, groupId);
        }

        /// <summary>
        /// Parses an XML Reader (mainly from a file).
        /// Allows to use XmlReader.Settings which allow to access to zipped datas 
        /// and files' content with opening the file once.
        /// Mainly called by the ParseFromFile Method.
        /// </summary>
        /// <param name="dependenciesBuffer">The reader positioned on the dependency file content</param>
        /// <param name="groupId">The Id of the group the dependencies belongs to.</param>
        /// <returns>A list of mapped Dependency, dependent on there's group.</returns>
        public IDictionary<string, List<Dependency>> ParseBuffer(XmlReader dependenciesBuffer, string groupId)
        {
            // The first Read moves to the first node. If that node is not the root Dependencies
            // element, for example an XML declaration, the reader skips ahead to the root.
            dependenciesBuffer.Read();
            if (dependenciesBuffer.Name != "Dependencies")
            {
                dependenciesBuffer.ReadToFollowing("Dependencies");
            }
            // Definitions must come before Applications, because the reader cannot go back and the
            // patterns are needed to resolve AppRef entries.
            dependenciesBuffer.ReadToFollowing("Definitions");

            // Parse Definition sub tree.
            IDictionary<string, DependencyPattern> patterns = ParseDefinitions(dependenciesBuffer.ReadSubtree());

            dependenciesBuffer.ReadToFollowing("Applications");
            // Parse Application sub tree.
            return ParseApplication(dependenciesBuffer.ReadSubtree(), patterns, groupId);
        }

        IDictionary<string, DependencyPattern> ParseDefinitions(XmlReader inputReader)
        {
            var toReturn = new Dictionary<string, DependencyPattern>();
            // This Read puts the subtree reader on the Definitions element so ReadToFollowing
            // finds each Definition. Two definitions with the same name make Dictionary.Add throw
            // ArgumentException.
            inputReader.Read();
            while (inputReader.ReadToFollowing("Definition"))
            {
                var currentDependency = ParseDefinition(inputReader.ReadSubtree());
                toReturn.Add(currentDependency.Id, currentDependency);
            }
            return toReturn;
        }

        DependencyPattern ParseDefinition(XmlReader inputReader)
        {
            IDictionary<string, AttributePattern> arguments;
            var allArgumentsName = new List<string>();            

            // Lands on the Definition element, whose name attribute becomes the pattern Id.
            // Arguments, Condition and Action are then searched for in that order, so they must
            // appear in that order inside a Definition.
            inputReader.Read();

            // Retrieve Id.
            string id = inputReader.GetAttribute("name");

            // Retrieve arguments.
            inputReader.ReadToFollowing("Arguments");
            // Fill the dictionary which contains the reference built AttributePattern objects.
            arguments = FillArgumentDico(inputReader.ReadSubtree(), allArgumentsName);

            // Retrieve Condition.
            inputReader.ReadToFollowing("Condition");
            // The condition and actions share the arguments dictionary, so every ArgRef to the
            // same id resolves to the same AttributePattern object.
            ConditionPattern condition = this.ParseConditionPattern(arguments, inputReader.ReadSubtree());

            // Retrieve Action list.
            inputReader.ReadToFollowing("Action");
            List<ActionPattern> actions = this.ParseActionsPatternList(arguments, inputReader.ReadSubtree());

            // Names are added after construction because DependencyPattern starts with an empty
            // list; their order is the order of the Arg elements, which later decides how AppRef
            // values are matched by position.
            var toReturn = new DependencyPattern(id, condition, actions);

            // Add the ordored values of the arguments to the dependencyPattern.
            foreach (string argumentName in allArgumentsName)
            {
                toReturn.AddArgumentName(argumentName);
            }

            return toReturn;
        }

        List<ActionPattern> ParseActionsPatternList(IDictionary<string, AttributePattern> patterns, XmlReader inputReader)
        {
            List<ActionPattern> toReturn = new List<ActionPattern>();
            // This Read consumes the Action element itself. Among the start elements the loop then
            // reaches, only those named OperationDef become action patterns; the rest are ignored.
            inputReader.Read();
            while (inputReader.Read())
            {
                if (inputReader.IsStartElement() && inputReader.Name == "OperationDef")
                {
                    ActionPattern action = ParseActionPattern(patterns, inputReader.ReadSubtree());
                    toReturn.Add(action);
                }
            }
            return toReturn;
        }

        static IDictionary<string, AttributePattern> FillArgumentDico(XmlReader inputReader, ICollection<string> argumentsName)
        {
            AttributePattern attributePattern;
            string id;
            var toReturn = new Dictionary<string, AttributePattern>();

            // Each Arg start element adds its id to both the lookup dictionary and the ordered
            // name list. A repeated id makes Dictionary.Add throw before the name list is updated.
            inputReader.Read();
            while (inputReader.Read())
            {
                if (inputReader.IsStartElement() && inputReader.Name == "Arg")
                {
                    id = inputReader.GetAttribute("id");
                    attributePattern = new AttributePattern(id);
                    toReturn.Add(id, attributePattern);
                    argumentsName.Add(id);
                }
            }
            return toReturn;
        }

        ConditionPattern ParseConditionPattern(IDictionary<string, AttributePattern>arguments, XmlReader inputReader)
        {
            IOperationDefinition temp;
            // The two Reads move from the Condition element to the node after it, and
            // MoveToContent skips whitespace or comments so the reader rests on the first child
            // element.
            inputReader.Read();
            inputReader.Read();
            inputReader.MoveToContent();

            // A condition is either one OperationDef tree or a bare reference. Any other element
            // is treated as an ArgRef, and its id must be a declared argument or the indexer
            // throws.
            if (inputReader.Name == "OperationDef")
            {
                temp = ParseOperationDefinition(arguments, inputReader.ReadSubtree());                
            }
            else
            {
                // ArgRef.
                string argId = inputReader.GetAttribute("id");
                temp = arguments[argId];
            }
            return new ConditionPattern(temp);
        }
                
        OperationPattern ParseOperationDefinition(IDictionary<string, AttributePattern> arguments, XmlReader inputReader)
        {
            inputReader.Read();
            string operationName = inputReader.GetAttribute("name");
            // Arguments are added in document order. ArgRef resolves to the definition's
            // AttributePattern, a nested OperationDef recurses so trees can nest to any depth, and
            // any other element is skipped.
            OperationPattern toReturn = new OperationPattern(this.provider, operationName);

            while (inputReader.Read())
            {
                if (inputReader.IsStartElement())
                {
                    switch (inputReader.Name)
                    {
                        case "ArgRef":
                            string argId = inputReader.GetAttribute("id");
                            IOperationDefinition argPattern = arguments[argId];
                            toReturn.AddArgument(argPattern);
                            break;

                        case "OperationDef":
                            IOperationDefinition internalOperation = ParseOperationDefinition(arguments, inputReader.ReadSubtree());
                            toReturn.AddArgument(internalOperation);
                            break;

                        default:
                            break;
                    }
                }
            }
            return toReturn;
        }

        ActionPattern ParseActionPattern(IDictionary<string, AttributePattern>arguments, XmlReader inputReader)
        {
            // Moves onto the OperationDef element, and its subtree is parsed as the single
            // operation of this action.
            inputReader.Read();
            var operationPattern = this.ParseOperationDefinition(arguments, inputReader.ReadSubtree());
            return new ActionPattern(operationPattern);
        }

        IDictionary<string, List<Dependency>> ParseApplication(XmlReader inputReader, IDictionary<string, DependencyPattern> patterns, string groupId)
        {
            Dependency dependency;
            IDictionary<string, List<Dependency>> dependencies = new Dictionary<string, List<Dependency>>();
            inputReader.Read();
            // This Read lands on the Applications element. A defaultProvider attribute there
            // replaces the stored default, while its absence keeps whatever an earlier parse left.
            var defaultProviderIdTemp = inputReader.GetAttribute("defaultProvider");
            if (defaultProviderIdTemp != null)                
            {
                this.defaultProviderId = defaultProviderIdTemp;
            }
            while (inputReader.Read())
            {
                if (inputReader.IsStartElement())
                {
                    // An AppRef child builds a named pattern; any other start element is parsed as
                    // an inline dependency.
                    if (inputReader.Name == "AppRef")
                    {
                        dependency = ParseDependencyRef(inputReader.ReadSubtree(), patterns, groupId);
                    }
                    else
                    {
                        dependency = ParseDependency(inputReader.ReadSubtree(), groupId);
                    }                    
                    // Groups by the dependency's own groupName, which is the groupId passed in or,
                    // when that is empty, the element's group attribute.
                    AddDependency(dependency.groupName, dependency, dependencies);
                }
            }
            return dependencies;
        }

        /// <summary>
        /// Creates a group's list on first use. For example, two dependencies in group A and one in
        /// group B give keys A and B, with two entries and one entry.
        /// </summary>
        void AddDependency(string groupName, Dependency toAdd, IDictionary<string, List<Dependency>> dependenciesCollection)
        {
            List<Dependency> temp;
            if (dependenciesCollection.ContainsKey(groupName))
            {
                temp = dependenciesCollection[groupName];
            }
            else
            {
                temp = new List<Dependency>();
                dependenciesCollection.Add(groupName, temp);
            }
            temp.Add(toAdd);
        }

        Dependency ParseDependency(XmlReader reader, string groupId)
        {
            reader.Read();
            // A non-empty groupId from the caller overrides any group attribute in the document;
            // the same rule holds for AppRef entries.
            if (string.IsNullOrEmpty(groupId))
            {
                groupId = reader.GetAttribute(XML_GROUP_ATT);
            }
            reader.ReadToFollowing("Condition");
            var condition = this.ParseCondition(reader.ReadSubtree());
            reader.ReadToFollowing("Action");
            List<Action> actionsList = this.ParseActionsList(reader.ReadSubtree());
            return new Dependency(groupId, condition, actionsList);
        }

        List<Action> ParseActionsList(XmlReader reader)
        {
            var actionsList = new List<Action>();
            reader.Read();
            // Only Operation start elements inside the Action element become actions, each wrapped
            // in its own Action object.
            while (reader.Read())
            {
                if (reader.IsStartElement() && reader.Name == XMl_OPERATION_NODE)
                {
                    Action currentAction = this.ParseAction(reader.ReadSubtree());
                    actionsList.Add(currentAction);
                }
            }
            return actionsList;
        }


        //param name="inputReader"> It's an Apply ref element !!!</param>
        Dependency ParseDependencyRef(XmlReader inputReader, IDictionary<string, DependencyPattern> patterns, string groupId)
        {
            IAttribute attribute;            
            inputReader.Read();
            string patternRef = inputReader.GetAttribute(XML_PATTERN_REF_ATTRIBUTE);
            if (string.IsNullOrEmpty(groupId))
            {
                groupId = inputReader.GetAttribute(XML_GROUP_ATT);
            }
            // Throws KeyNotFoundException when the ref attribute names no pattern from
            // Definitions.
            var pattern = patterns[patternRef];
            var argumentsName = pattern.Arguments;
            var argumentsMap = new Dictionary<string, IAttribute>();
            // Pairs each Attribute or Constant child with the pattern argument at the same
            // position. For example, with Arg ids x and y, the first child becomes x and the
            // second becomes y. An extra child makes argumentsName[i] throw, and a missing one is
            // caught by the count check in BuildNew.
            int i = 0;
            while (inputReader.Read())
            {
                if (inputReader.IsStartElement())
                {
                    switch (inputReader.Name)
                    {
                        case XML_ATTRIBUTE_ELT:
                            string providerId = inputReader.GetAttribute(XML_PROVIDER_ATT);
                            string path = inputReader.GetAttribute(XML_PATH_ATT);
                            if (providerId == null)
                            {
                                // An Attribute with no provider uses the default from the
                                // Applications element, and throws if none has been set.
                                providerId = this.GetDefaultProviderId();                                
                            }
                            attribute = this.provider.GetAttribute(providerId, path);
                            break;

                        case XML_CONSTANT_ELT:
                            string typeId = inputReader.GetAttribute(XML_CONSTANT_TYPE_ATT);
                            string val = inputReader.GetAttribute(XML_CONSTANT_VALUE_ATT);
                            attribute = this.provider.GetConstant(typeId, val);
                            break;

                        default:
                            // Any element other than Attribute or Constant inside an AppRef stops
                            // parsing.
                            throw new Exception("Error while parsing 'AppRef' node.");
                    }
                    argumentsMap.Add(argumentsName[i], attribute);
                    i++;
                }
            }
            return pattern.BuildNew(argumentsMap, groupId);
        }

        Condition ParseCondition(XmlReader reader)
        {
            IOperationNode operation = null;
            reader.Read();            
            // Names are checked without IsStartElement, and the loop stops at the first Attribute
            // or Operation node, so later siblings are ignored. A condition with neither node
            // throws.
            while (reader.Read())
            {
                if (reader.Name == XML_ATTRIBUTE_NODE)
                {
                    //The Condition is only a check on an attribute if true it's ok
                    operation = this.ParseAttribute(reader.ReadSubtree());
                    break;
                }
                else if (reader.Name == XMl_OPERATION_NODE)
                {
                    //The Condition is on operation               
                    operation = this.ParseOperation(reader.ReadSubtree());
                    break;
                }
            }
            if (operation == null)
            {
                throw new XmlException("Unable to parse the condition.");
            }
            return new Condition(operation);
        }

        Action ParseAction(XmlReader reader)
        {
            IOperationNode action;
            //The Action is only an operation -> because there's no parameters returned
            if (reader.ReadToDescendant(XMl_OPERATION_NODE))
            {
                action = this.ParseOperation(reader.ReadSubtree());
            }
            else
            {
                throw new XmlException("Unable to find operation associated to action.");
            }                
            return new Action(new IOperationNode[]{action});
        }

        IOperationNode ParseOperation(XmlReader reader)
        {
            // The Read lands on the Operation element, whose name attribute is the operation to
            // look up.
            reader.Read();
            string name = reader.GetAttribute("name");
            var arguments = new List<IOperationNode>();
            var argumentsType = new List<IDataType>();
            // Each Attribute, Constant or nested Operation child becomes an argument, and its
            // return type is collected in the same order. Any other element name throws.
            while (reader.Read())
            {
                if (reader.IsStartElement())
                {
                    IOperationNode argument;
                    switch (reader.Name)
                    {
                        case XML_ATTRIBUTE_ELT:
                            argument = this.ParseAttribute(reader.ReadSubtree());
                            break;

                        case XML_CONSTANT_ELT:
                            argument = this.ParseConstant(reader.ReadSubtree());
                            break;

                        case XMl_OPERATION_NODE:
                            argument = this.ParseOperation(reader.ReadSubtree());
                            break;

                        default:
                            throw new XmlException("Unknown node :'" + reader.Name + "'");
                    }
                    arguments.Add(argument);
                    argumentsType.Add(argument.GetReturnType());
                }
            }
            // The operation is looked up by name together with the ordered argument types. A null
            // result means no match and throws.
            var operation = this.provider.GetOperation(name, argumentsType.ToArray());
            if (operation == null)
            {
                throw new XmlException("The requested operation is not supported :'" + name + "' for these arguments.");
            }
            return new OperationNode(operation, arguments.ToArray());
        }

        IOperationNode ParseAttribute(XmlReader reader)
        {            
            reader.Read();
            // A missing provider falls back to the default provider id. The attribute is wrapped
            // in AttributeOperation so it can be used as an operation node.
            string providerId = reader.GetAttribute(XML_PROVIDER_ATT);
            if (providerId == null)
            {
                providerId = this.GetDefaultProviderId();
            }      
            string path = reader.GetAttribute(XML_PATH_ATT);
            return new AttributeOperation(this.provider.GetAttribute(providerId, path));
        }

        IOperationNode ParseConstant(XmlReader reader)
        {
            reader.Read();
            // The type id and the text value go to the provider to build a constant, which is
            // wrapped like an attribute so it can act as an operation argument.
            string typeId = reader.GetAttribute(XML_CONSTANT_TYPE_ATT);
            string value = reader.GetAttribute(XML_CONSTANT_VALUE_ATT);
            return new AttributeOperation(this.provider.GetConstant(typeId, value));
        }

        #endregion PARSING_METHODS
    }
}
