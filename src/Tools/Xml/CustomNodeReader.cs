/*
 * Base class for a tree of XML readers: each reader handles one element and hands matching child
 * elements to child readers obtained from registered providers. Read drives a fixed sequence of
 * overridable hooks and events (start, root, children, end) on the XmlReader it is given.
 * ReadChilds gives each matched child its own subtree reader, so the child's Read runs the same
 * sequence recursively. Providers claim child elements by node name, by a reader's CanRead, or
 * both, and manage reader lifetime through paired GetReader and ReleaseReader calls. The nested
 * provider classes either return a fixed reader instance or create one per use with counted gets
 * and releases.
 */
using System.Collections.Generic;
using System.Xml;

namespace Tools.Xml
{
	public class CustomNodeReader
	{
		protected const string _FunctionNameCustomNodeReader = "CustomNodeReader";

		protected const string _FunctionNameRegisterChildReader = "RegisterChildReader";
		protected const string _FunctionNameUnregisterChildReader = "UnregisterChildReader";
		protected const string _FunctionNameUnregisterChildReaders = "UnregisterChildReaders";

		protected const string _FunctionNameCanRead = "CanRead";
		protected const string _FunctionNameFindMatchingRegisteredReader = "FindMatchingRegisteredReader";
		protected const string _FunctionNameRead = "Read";
		protected const string _FunctionNameReadRoot = "ReadRoot";

		protected const string _FunctionNameChildEndRead = "ChildEndRead";
		protected const string _FunctionNameEndRead = "EndRead";

		protected const string _FunctionNameGetAttributeValue = "GetAttributeValue";

		protected const string _ParameterNameReaderProvider = "readerProvider";
		protected const string _ParameterNameMyName = "myName";
		protected const string _ParameterNameXmlReader = "xmlReader";
		protected const string _ParameterNameChildEndReadData = "childEndReadData";
		protected const string _ParameterNameAttributeName = "attributeName";

		protected const string _ErrorMsgNullParameter = "{0}-{1} : null is not allowed for parameter : \"{2}\".";
		protected const string _ErrorMsgCanNotRegisterReaderWhileReading = "{0}-{1} : can't register a reader while reading.";
		protected const string _ErrorMsgReaderProviderAlreadyRegistered = "{0}-{1} : this ReaderProvider is already registered : \"{2}\".";
		protected const string _ErrorMsgCanNotUnregisterReaderWhileReading = "{0}-{1} : can't unregister a reader while loading.";
		protected const string _ErrorMsgCanNotUnregisterUnregisteredReader = "{0}-{1} : can't unregister the not registered reader : \"{2}\".";
		protected const string _ErrorMsgNodeNameNullOrEmptyWithCheckAsked = "{0}-{1} : this ReaderProvider node name can't be null or empty when MustCheckNodeName return true : \"{2}\".";
		protected const string _ErrorMsgProvidedReaderIsNull = "{0}-{1} : the loader from this ReaderProvider can't be null : \"{2}\".";

		private readonly string readerName = string.Empty;

		/// <summary>
		/// Registered providers are kept in registration order; FindMatchingRegisteredReader tries
		/// them in this order and the first match wins.
		/// </summary>
		private readonly List<ReaderData> registeredReaderDatas = new List<ReaderData>();

		/// <summary>
		/// One shared matcher whose MyReaderProvider is set just before each Exists or Find call
		/// and then used as the predicate; it keeps the last provider afterwards.
		/// </summary>
		protected readonly ReaderProviderMatcher readerProviderMatcher = new ReaderProviderMatcher();

		/// <summary>
		/// Set only while Read runs. NodeType, NodeName and GetAttributeValue read through it, so
		/// they must be used from hooks that Read calls.
		/// </summary>
		private XmlReader providedXmlReader;

		private bool hasChilds;

		private bool isReading;

		public CustomNodeReader(string myName)
		{
			readerName = myName;
		}

		public virtual string Name { get { return readerName; } } // can not declare the set part because the creator may not know the name when it must build the provider

		#region life cycle

		public virtual void Initialize() { }
		public virtual void Release() { }

		#endregion

		#region child registering

		public void RegisterChildReader(IReaderProvider readerProvider)
		{
			RegisterChildReader(readerProvider, null);
		}

		/// <summary>
		/// Providers are compared by reference, so registering the same instance again is silently
		/// ignored and its first delegate is kept. Adding a provider sets HasChilds so that Read
		/// scans for children.
		/// </summary>
		public void RegisterChildReader(IReaderProvider readerProvider, EndReadDataProcessorDelegate endReadDataProcessorDelegate)
		{
			readerProviderMatcher.MyReaderProvider = readerProvider;

			if (!registeredReaderDatas.Exists(readerProviderMatcher.ReaderDataMatches)) // cannot add the same provider several times
			{
				registeredReaderDatas.Add(new ReaderData(readerProvider, endReadDataProcessorDelegate));
				HasChilds = true;
			}
		}

		/// <summary>
		/// Unknown providers are ignored, and removing the last one clears the child-scan flag.
		/// </summary>
		public void UnregisterChildReader(IReaderProvider readerProvider)
		{
			readerProviderMatcher.MyReaderProvider = readerProvider;

			ReaderData readerData = registeredReaderDatas.Find(readerProviderMatcher.ReaderDataMatches);

			if (readerData != null)
			{
				registeredReaderDatas.Remove(readerData);
				if (registeredReaderDatas.Count <= 0)
				{
					hasChilds = false;
				}
			}
		}

		public void UnregisterChildReaders()
		{
			registeredReaderDatas.Clear();
			hasChilds = false;
		}

		#endregion

		#region read

		/// <summary>
		/// Returns the first registered entry whose enabled checks all pass for the current node,
		/// or null. An entry only counts if at least one check ran, so a provider with
		/// MustCheckNodeName and MustCheckWithCanLoad both false never matches an element. Example:
		/// with A (name check for "item") registered before B (CanRead check), an element named
		/// item is taken by A, and B's reader is never created.
		/// </summary>
		protected ReaderData FindMatchingRegisteredReader()
		{
			ReaderData matchingReaderData = null;

			string currentlyReadNodeName = NodeName;
			int count = registeredReaderDatas.Count;
			for (int i = 0; i < count; i++)
			{
				ReaderData myReaderData = registeredReaderDatas[i];
				bool valid = true;
				bool treated = false;

				// On an XML declaration node, a provider that cannot handle declarations is
				// rejected before the other checks run.
				if (ProvidedXmlReader.NodeType == XmlNodeType.XmlDeclaration)
				{
					treated = true;
					valid &= myReaderData.readerProvider.CanHandleXmlDeclarationNode();
				}

				// NodeName must not be null when MustCheckNodeName is set, since Equals is called
				// on it; string.Equals compares ordinally and case-sensitively.
				if (myReaderData.readerProvider.MustCheckNodeName && valid)
				{
					treated = true;
					string neededNodeName = myReaderData.readerProvider.NodeName;
					valid &= neededNodeName.Equals(currentlyReadNodeName);
				}

				// The probe takes a reader from the provider and gives it back at once, so a
				// counting provider such as ContextualDynamicReaderProviderBase creates one reader
				// for the probe and another for the actual read. CanRead sees the parent XmlReader
				// positioned on the candidate node.
				if (myReaderData.readerProvider.MustCheckWithCanLoad && valid)
				{
					treated = true;
					CustomNodeReader reader = myReaderData.readerProvider.GetReader();
					valid &= reader.CanRead(ProvidedXmlReader);
					myReaderData.readerProvider.ReleaseReader();
				}
				
				if (treated)
				{
					if (valid)
					{
						matchingReaderData = myReaderData;
						break;
					}
				}
			}

			return matchingReaderData;
		}

		/// <summary>
		/// The default refuses everything, so a provider using MustCheckWithCanLoad only matches if
		/// its reader overrides this.
		/// </summary>
		public virtual bool CanRead(XmlReader xmlReader) /// <param name="xmlReader">xmlReader can be null</param>
		{
			return false;
		}

		protected bool HasChilds { get { return hasChilds; } set { hasChilds = value; } }

		protected XmlReader ProvidedXmlReader { get { return providedXmlReader; } }

		#endregion

		#region read

		#region read started

		public event ReadStartedEventHandler ReadingStarted;

		protected virtual void StartRead() { }

		#endregion

		#region root read

		public event RootReadEventHandler RootRead;

		protected virtual void ReadRoot() { }

		#endregion

		#region childs read

		public event ChildsReadingStartedEventHandler ChildsReadingStarted;
		public event ChildsReadingEndedEventHandler ChildsReadingEnded;
		public event ChildReadingStartedEventHandler ChildReadingStarted;
		public event ChildReadingEndedEventHandler ChildReadingEnded;

		/// <summary>
		/// Walks every node after the current one until the XmlReader ends: for a child reader that
		/// is the end of its subtree, and for the top reader the end of the input. Unmatched
		/// elements are stepped into, so their descendants can still match registered providers;
		/// matched elements are consumed whole by the child.
		/// </summary>
		protected void ReadChilds()
		{
			if (ChildsReadingStarted != null) ChildsReadingStarted(providedXmlReader);

			bool bContinueRead = providedXmlReader.Read();
			
			while (bContinueRead)
			{

				if (NodeType == XmlNodeType.Element)
				{
					ReaderData matchingReaderData = FindMatchingRegisteredReader();
					if (matchingReaderData != null)
					{
						// ReadSubtree limits the child to this element. Disposing it leaves the
						// parent reader on the element's end tag, so the next Read continues after
						// the child's content.
						using (XmlReader subReader = providedXmlReader.ReadSubtree())
						{
							// The first Read puts the subtree reader on the element itself, so the
							// child's Read finds it past the Initial state and skips
							// MoveToContent.
							if (subReader.Read())
							{
								// Per child, the order is: ChildReadingStarted, Initialize, Read,
								// Release, give the reader back to the provider, then the
								// registration delegate, ChildEndRead and ChildReadingEnded, each
								// given the child's EndRead result.
								CustomNodeReader childReader = matchingReaderData.readerProvider.GetReader();
								if (ChildReadingStarted != null) ChildReadingStarted(providedXmlReader, matchingReaderData.readerProvider);

								childReader.Initialize();
								object readedData = childReader.Read(subReader);
								childReader.Release();

								matchingReaderData.readerProvider.ReleaseReader();

								if (matchingReaderData.endReadDataProcessorDelegate != null)
								{
									matchingReaderData.endReadDataProcessorDelegate(readedData);
								}

								ChildEndRead(matchingReaderData.readerProvider, readedData);

								if (ChildReadingEnded != null) ChildReadingEnded(providedXmlReader, matchingReaderData.readerProvider, readedData);
							}
							subReader.Close();
						}
					}
				}

				bContinueRead = providedXmlReader.Read();
			}

			if (ChildsReadingEnded != null) ChildsReadingEnded(providedXmlReader);
		}

		/// <summary>
		/// Receives the provider that matched and the value the child's EndRead returned.
		/// </summary>
		protected virtual void ChildEndRead(IReaderProvider readerProvider, object childEndReadData) { }

		#endregion

		#region read end

		public event ReadEndedEventHandler ReadEnded;

		protected virtual object EndRead() { return null; }

		#endregion

		/// <summary>
		/// On a fresh XmlReader, MoveToContent skips non-content nodes such as the declaration and
		/// comments to reach the root element. Then each hook runs before its event: StartRead,
		/// ReadingStarted, ReadRoot, RootRead, the children when HasChilds is set, EndRead and
		/// ReadEnded. The EndRead value is returned and the stored reader is cleared.
		/// </summary>
		public object Read(XmlReader xmlReader)
		{
			isReading = true;
			providedXmlReader = xmlReader;

			if (providedXmlReader.ReadState == ReadState.Initial) // positionate the reader if not
			{
				providedXmlReader.MoveToContent();
			}

			StartRead();
			if (ReadingStarted != null) ReadingStarted(providedXmlReader);

			// ReadRoot runs while the reader is still on this element, so its attributes are
			// available through GetAttributeValue there.
			ReadRoot();
			if (RootRead != null) RootRead(providedXmlReader);

			if (HasChilds)
			{
				ReadChilds();
			}

			object result = EndRead();
			if (ReadEnded != null) ReadEnded(providedXmlReader, result);

			providedXmlReader = null;
			isReading = false;

			return result;
		}

		#endregion

		#region utilities

		protected XmlNodeType NodeType { get { return _GetNodeType(ProvidedXmlReader); } }

		/// <summary>
		/// Returns None when no reader is given, as happens outside Read.
		/// </summary>
		protected static XmlNodeType _GetNodeType(XmlReader xmlReader)
		{
			XmlNodeType nt = XmlNodeType.None;

			if (xmlReader != null)
			{
				nt = xmlReader.NodeType;
			}

			return nt;
		}

		protected string NodeName { get { return _GetNodeName(ProvidedXmlReader); } }

		public bool IsReading { get { return isReading; } }

		/// <summary>
		/// Returns null when no reader is given, as happens outside Read.
		/// </summary>
		protected static string _GetNodeName(XmlReader xmlReader)
		{
			string nodeName = null;

			if (xmlReader != null)
			{
				nodeName = xmlReader.Name;
			}

			return nodeName;
		}

		/// <summary>
		/// Returns null for a null or empty name and, through the XmlReader indexer, when the
		/// current node has no such attribute. Needs ProvidedXmlReader, so call it only from hooks
		/// that run inside Read.
		/// </summary>
		protected string GetAttributeValue(string attributeName)
		{
			string result = null;

			if (!string.IsNullOrEmpty(attributeName))
			{
				result = ProvidedXmlReader[attributeName];
			}

			return result;
		}

		#endregion

		#region serves for registration comparaison

		/// <summary>
		/// Predicate holder for List.Exists and Find. It matches by reference, because == between
		/// interface-typed values compares references.
		/// </summary>
		protected class ReaderProviderMatcher
		{
			private IReaderProvider readerProvider;

			public IReaderProvider MyReaderProvider { get { return readerProvider; } set { readerProvider = value; } }

			public bool ReaderDataMatches(ReaderData readerData)
			{
				bool match = false;

				if (readerData.readerProvider == MyReaderProvider)
				{
					match = true;
				}

				return match;
			}
		}

		#endregion

		#region delegates

		public delegate void ReadStartedEventHandler(XmlReader xmlReader);
		public delegate void RootReadEventHandler(XmlReader xmlReader);

		public delegate void ChildsReadingStartedEventHandler(XmlReader xmlReader);
		public delegate void ChildsReadingEndedEventHandler(XmlReader xmlReader);
		public delegate void ChildReadingStartedEventHandler(XmlReader xmlReader, IReaderProvider readerProvider);
		public delegate void ChildReadingEndedEventHandler(XmlReader xmlReader, IReaderProvider readerProvider, object childEndReadData);

		public delegate void ReadEndedEventHandler(XmlReader xmlReader, object endReadData);

		public delegate void EndReadDataProcessorDelegate(object loadData);

		#endregion

		#region serves for child specific edition

		/// <summary>
		/// Pairs a registered provider with the optional delegate that ReadChilds calls with the
		/// child's result.
		/// </summary>
		protected class ReaderData
		{
			public readonly IReaderProvider readerProvider;
			public EndReadDataProcessorDelegate endReadDataProcessorDelegate;

			public ReaderData(IReaderProvider myReaderProvider, EndReadDataProcessorDelegate myEndReadDataProcessorDelegate)
			{
				readerProvider = myReaderProvider;
				endReadDataProcessorDelegate = myEndReadDataProcessorDelegate;
			}
		}

		/// <summary>
		/// Both FindMatchingRegisteredReader and ReadChilds follow each GetReader with one
		/// ReleaseReader once the reader is done, for CanRead probes as well as full reads.
		/// </summary>
		public interface IReaderProvider
		{
			CustomNodeReader GetReader();
			void ReleaseReader();

			bool MustCheckNodeName { get; }
			string NodeName { get; }

			bool MustCheckWithCanLoad { get; }

			bool CanHandleXmlDeclarationNode();
		}

		/// <summary>
		/// The matching flags are all false by default. canHandleXmlDeclarationNode has no setter,
		/// so only subclasses can enable it.
		/// </summary>
		public abstract class ReaderProviderBase : IReaderProvider
		{
			protected const string _FunctionNameGetReader = "GetReader";
			protected const string _FunctionNameReleaseReader = "ReleaseReader";

			protected const string _ErrorMsgReaderAlreadyGot = "{0}-{1} : GetReader has already been called. Call ReleaseReader before call GetReader again.";
			protected const string _ErrorMsgReaderNotGot = "{0}-{1} : GetReader has not been called. Call GetReader before call ReleaseReader.";

			protected bool mustCheckNodeName;
			private string nodeName;

			protected bool mustCheckWithCanLoad;

			// do not check if this node type can be handled by the reader. It is usually helpfull if the node is not an element like declaration or comments.
			protected bool canHandleXmlDeclarationNode;

			public abstract CustomNodeReader GetReader();
			public abstract void ReleaseReader();

			public bool MustCheckNodeName { get { return mustCheckNodeName; } set { mustCheckNodeName = value; } }

			public string NodeName { get { return nodeName; } set { nodeName = value; } }

			public bool MustCheckWithCanLoad { get { return mustCheckWithCanLoad; } set { mustCheckWithCanLoad = value; } }

			public bool CanHandleXmlDeclarationNode()
			{
				return canHandleXmlDeclarationNode;
			}
		}

		/// <summary>
		/// Holds a context object, fixed at construction, that subclasses can pass to the readers
		/// they return.
		/// </summary>
		public abstract class ContextualReaderProviderBase<ContextType> : ReaderProviderBase
			where ContextType : class
		{
			private readonly ContextType readerContext;

			public ContextualReaderProviderBase(ContextType myReaderContext)
			{
				readerContext = myReaderContext;
			}

			public ContextType ReaderContext { get { return readerContext; } }
		}

		/// <summary>
		/// Creates readers on demand and counts outstanding gets. The first GetReader calls
		/// CreateReader; later gets return the same reader only when AllowMultipleGet is set, and
		/// null otherwise. ReleaseReader decrements the count and, at zero, calls DestroyReader
		/// unless AllowPersistentReader is set. Example: with multiple gets allowed, get, get,
		/// release leaves the count at 1 and the reader alive; the second release reaches 0 and
		/// destroys it.
		/// </summary>
		public abstract class ContextualDynamicReaderProviderBase<ContextType> : ReaderProviderBase
			where ContextType : class
		{
			private CustomNodeReader reader;
			private readonly ContextType readerContext;

			private int getReaderCallsCount;

			private bool checkForGetReleaseSynchronization = true;
			private bool allowMultipleGet;

			private bool allowPersistentReader;

			protected const string _FunctionNameContextualDynamicReaderProviderBase = "ContextualDynamicReaderProviderBase";

			protected const string _ErrorMsgReaderNotCreated = "{0}-{1} : reader has not been created.";
			protected const string _ErrorMsgReaderNotDestroyed = "{0}-{1} : warning : reader should have been destroyed before re-create it.";
			protected const string _ErrorMsgMultipleGetCallsNotAllowed = "{0}-{1} : multiple calls to this function are not allowed, call ReleaseReader before.";
			protected const string _ErrorMsgTooManyCallsToRelease = "{0}-{1} : more calls to ReleaseReader than calls to GetReader.";
			protected const string _ErrorMsgNotEnoughCallsToRelease = "{0}-{1} : less calls to ReleaseReader than calls to GetReader.";

			public ContextualDynamicReaderProviderBase(ContextType myReaderContext)
			{
				readerContext = myReaderContext;
			}

			~ContextualDynamicReaderProviderBase()
			{
			}

			protected abstract CustomNodeReader CreateReader();

			protected ContextType ReaderContext { get { return readerContext; } }

			protected CustomNodeReader Reader { get { return reader; } set { reader = value; } }

			protected bool AllowMultipleGet { get { return allowMultipleGet; } set { allowMultipleGet = value; } }
			protected bool CheckForGetReleaseSynchronization { get { return checkForGetReleaseSynchronization; } set { checkForGetReleaseSynchronization = value; } }

			protected bool AllowPersistentReader { get { return allowPersistentReader; } set { allowPersistentReader = value; } }

			public override CustomNodeReader GetReader()
			{
				CustomNodeReader llReader = null;

				// Even with AllowPersistentReader, a get at count zero calls CreateReader again
				// and replaces the kept reader.
				if (getReaderCallsCount == 0)
				{
					reader = CreateReader();
					llReader = reader;

					getReaderCallsCount++;
				}
				else if (AllowMultipleGet)
				{
					llReader = reader;
					getReaderCallsCount++;
				}

				return llReader;
			}

			public override void ReleaseReader()
			{
				// Releases beyond the number of gets are ignored once the count is zero.
				if (getReaderCallsCount > 0)
				{
					getReaderCallsCount--;

					if (getReaderCallsCount == 0)
					{
						if (!AllowPersistentReader)
						{
							DestroyReader();
						}

					}
				}
			}

			/// <summary>
			/// Subclasses can override this to clean up the reader; the base only drops the
			/// reference.
			/// </summary>
			protected virtual void DestroyReader() { reader = null; }
		}

		/// <summary>
		/// Hands out the same reader instance every time and does not track releases, so one reader
		/// object serves, in turn, every element this provider matches. Its matching flags stay
		/// false unless set through the base properties.
		/// </summary>
		public class StaticReaderProvider : ReaderProviderBase
		{
			protected const string _FunctionNameSetReader = "SetReader";

			protected const string _ErrorMsgCanNotChangeGottenReader = "{0}-{1} : can not change reader while it is used.";

			protected CustomNodeReader staticReader;

			public StaticReaderProvider(CustomNodeReader reader)
			{
				SetReader(reader);
			}

			public void SetReader(CustomNodeReader reader)
			{
				staticReader = reader;
			}

			public override CustomNodeReader GetReader()
			{
				return staticReader;
			}

			public override void ReleaseReader()
			{
			}
		}

		/// <summary>
		/// Matches child elements whose name equals myNodeName, using one fixed reader.
		/// </summary>
		public class StaticReaderProviderFromName : StaticReaderProvider
		{
			public StaticReaderProviderFromName(CustomNodeReader myReader, string myNodeName)
				: base(myReader)
			{
				NodeName = myNodeName;
				MustCheckNodeName = true;
			}
		}

		#endregion
	}
}
