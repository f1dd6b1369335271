using System;using System.Text;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using ParametersManager.Valorizations.Attributes.Ranges;
using ParametersManager.Valorizations.RemoteAccess;

namespace ParametersManager.Valorizations.Attributes
{
	public class AttributsConstants
	{
        /// <summary>
        /// Caractères de séparations des ranges de type [...; ...].
        /// </summary>
        public static char[] rangeValueSep = new char[] { ';' };

        /// <summary>
        /// Caractères de séparations des ranges de type {...§...}.
        /// </summary>
        public static char[] setValueSep = new char[] { '§' };

		/// <summary>
		/// caractére signifiant - l'autorisation d'utiliser la valeur du range
		/// </summary>
		public const char RANGE_ALLOWED = '+';

		/// <summary>
		/// caractére signifiant - l'interdiction d'utiliser la valeur du range
		/// </summary>
		public const char RANGE_FORBIDDEN = '-';

		/// <summary>
		/// caractére signifiant le début de la liste des valeurs du range
		/// </summary>
		public const char RANGE_RANGEVALUES_START = '[';

		/// <summary>
		/// caractére signifiant la fin de la liste des valeurs du range
		/// </summary>
		public const char RANGE_RANGEVALUES_END = ']';

		/// <summary>
		/// caractére signifiant le début de la liste des valeurs du range
		/// </summary>
		public const char RANGE_SETVALUES_START = '{';

		/// <summary>
		/// caractére signifiant la fin de la liste des valeurs du range
		/// </summary>
		public const char RANGE_SETVALUES_END = '}';

        /// <summary>
        /// Identifiant de l'élément des service des paramètres.
        /// </summary>
		public const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";
	}

	#region class Attribut
	
	// Classe de valorisation des attributs.
	public abstract class Attribute: Element, IExtendedAttribute
	{
	#region proprietes

		// Type de l'attribut.
		private ParametersManager.Descriptors.DataTypes.IDataType dataType;

        // Indique si l'attribut est constant.
		private bool isConstant;

		// Liste des propriètés.
		private ElementDictionary<Attribute> properties;

        // Liste des ranges admissibles.
        protected Range valuesRange;

        // Valeur initiale.
        private string initialValue=string.Empty;

        // Indique s'il faut verifier le range.
        public bool m_RangeCheckRequired = true; 

        // Indique s'il faut verifier le range.
        public bool RangeCheckRequired
        {
            get { return m_RangeCheckRequired; }
            set
            {
                m_RangeCheckRequired = value;
                if (!m_RangeCheckRequired)
                {
                    valuesRange = null;
                }
            }
        }
		#endregion

    #region constructeur et destructeur

		// Contructeur.

		protected Attribute(ParametersManager.Descriptors.DataTypes.IDataType myDataType, 
												   string myId, 
												   bool asConstant,
                                                   string myInitialValue)                                              
            : base(myId)
		{
            isConstant = asConstant;
			initialValue=myInitialValue;
            dataType = myDataType;
		}

        internal IExternalLinkManager ExternalLinkManager
        {
            get  
            {
                lock(this)
                {
                    return this.externalLinkManager; 
                }
            }

            set  
            {
                lock(this)
                {
                    if (this.externalLinkManager != null)
                    {
                        this.externalLinkManager.Release();
                    }
                    this.externalLinkManager = value;
                    if (this.externalLinkManager != null)
                    {
                        this.externalLinkManager.Build(this);
                    }
                } 
            }
        }

        /// <summary>
        /// S'il faut vérifier le range, et si la valeur du range n'est pas encore cree, le créé.
        /// </summary>
        public void InitializeRange()
        {
            if (RangeCheckRequired && valuesRange == null)
            {
                valuesRange = new Range();
            }
        }

        /// <summary>
        /// Propriété donnant le range associé à la valeur de cet attribut et dans
        /// le cas où il n'y a pas de vérification de range, renvoie null
        /// par contre si il n'existe pas de range, il en crée un.
        /// </summary>
        public virtual IRange Range
        {
            get
            {
                IRange myRange;
                if (RangeCheckRequired)
                {
                    InitializeRange();

                    lock (valuesRange)
                    {
                        myRange = this.valuesRange;
                    }
                }
                else
                {
                    return null;
                }

                return myRange;
            }
        }

        /// <summary>
        /// Retourne le type de l'attribut
        /// </summary>
        public ParametersManager.Descriptors.DataTypes.IDataType DataType
        {
            get
            {
                lock(dataType)
                {
				return this.dataType;
				}
            }
        }

		// Indique si l'attribut est constant ou non.
		public bool ISConstant
		{
			get { lock(this) return this.isConstant; }
			set { lock(this) this.isConstant = value; }
		}
	
		// Indique la valeur initiale de l'attribut.
		public string InitialValue
		{
			get { lock(this) return this.initialValue; }
			set { lock(this) this.initialValue = value; }
		}

    #endregion

    #region methods implementation of IAttribut
		
		// Indique si l'attribut est constant ou non.
		public virtual bool IsConstant()
		{
			lock(this) { return this.isConstant; }
		}

		// Fournie la liste des sous éléments (objets implémentant IExtendedAttribut).
		public IList<IAttribute> GetProperties()
		{
			IList<IAttribute> listOfAttributes = null;

			if (properties!=null)
			{
			    lock(this.properties)
			    {
				    listOfAttributes= new List<IAttribute>(this.properties.Count);
                    foreach (var item in this.properties.Values)
                    {
					    listOfAttributes.Add(item);
				    }
			    }
			}
			else
			{
				listOfAttributes= new List<IAttribute>(0);
			}

			return listOfAttributes;
		}

		// Fournie l'objet implémentant IExtendedAttribut ayant le propertyId fourni.
		public IAttribute GetProperty(string propertyId)
		{
			Attribute result = null;

			if (this.properties!=null)
			{
			    lock(this.properties)
			    {
                    this.properties.TryGetValue(propertyId, out result);
			    }
			}

			return result;
		}

		// Evènement signifiant que l'attribut a été modifié.
		public event IAttributeValueChangedHandler ValueChanged;
 
		public ParametersManager.Descriptors.Properties.IAttributeDescriptor GetDescriptor()
		{
            return null;
		}

    #endregion

    #region Implementation of IExtendedAttribut

	    // Fournie la valeur de l'attribut sous la forme d'un booléen.
	    public virtual bool AsBoolean()
	    {
			throw new InvalidOperationException();
	    }

        // Fournie la valeur persistée de l'attribut sous la forme d'un booléen.
        public virtual bool PersistedValueAsBoolean()
        {
			throw new InvalidOperationException();
	    }

	    // Fournie la valeur de l'attribut sous la forme octets.
	    // Attention cela ne fonctionne correctement que pour des attributs sous la forme de taille 
	    // 2, 4 ou 8 octets
	    public virtual byte[] AsBytes()
	    {
		    String myString = this.AsHexString();
		    return HexStringToBytes(myString);
	    }

        // Fournie la valeur persistée de l'attribut sous la forme octets.
        // Attention cela ne fonctionne correctement que pour des attributs sous la forme de taille 
        // 2, 4 ou 8 octets
        public virtual byte[] PersistedValueAsBytes()
        {
            String myString = this.PersistedValueAsHexString();
            return HexStringToBytes(myString);
        }

        // Convertit une chaîne hexadécimale en octets (taille 2, 4 ou 8 octets).
        private static byte[] HexStringToBytes(String hex)
        {
            hex = hex ?? string.Empty;
            int size = hex.Length <= 4 ? 4 : (hex.Length <= 8 ? 8 : 16);
            hex = hex.PadLeft(size, '0');
            UInt64 aux = UInt64.Parse(hex.Substring(hex.Length - size, size),
                                      NumberStyles.HexNumber);
            byte[] result = new byte[size / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = (byte)(aux >> (8 * (result.Length - 1 - i)));
            }
            return result;
        }

        // Fournie la valeur de l'attribut sous la forme d'une chaîne de
        // caractère lisible.
        public virtual String AsDisplayedValue()
	    {
		    return AsString();
	    }

        // Fournie la valeur persistée de l'attribut sous la forme d'une chaîne de
        // caractère lisible.
        public virtual String PersistedValueAsDisplayedValue()
        {
            return PersistedValueAsString();
        }

	    // Fournie la valeur de l'attribut sous la  forme d'un entier
	    // avec la méthode de valorisation des entiers standard. 
	    // Cela n'as de sens que pour un type PRW de type entier.
	    public abstract String AsHexString();

        // Fournie la valeur de l'attribut sous la  forme d'un entier
        // avec la méthode de valorisation des entiers standard. 
        // Cela n'as de sens que pour un type PRW de type entier.
        public abstract String PersistedValueAsHexString();

	    // Fournie la valeur de l'attribut sous la  forme d'une chaîne
	    // de caractère.
	    public abstract String AsString();

        // Fournie la valeur persistée de l'attribut sous la  forme d'une chaîne
        // de caractère.
        public abstract String PersistedValueAsString();

        // Fournie la valeur de l'attribut sous la  forme d'un object.
		public abstract Object AsObject();

        // Fournie la valeur persistée de l'attribut sous la forme d'un object.
        public abstract Object PersistedValueAsObject();

        // Change la valeur de l'attribut fournie sous la forme d'un object valuer.
        public bool ChangeFrom(object sender, object value)
        {
            bool result = true;
            if (IsWritable())
            {
                result = From(sender, value, IsDirectMode);
            }
            return result;
        }

        ///<summary>
        ///Change la valeur de l'attribut fournie sous la forme d'un object valuer. 
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="value">Valeur du changement.</param>
        /// <param name="applyToPersistedValue"> 
        /// True pour que le nouvelle valeur soit persistante, false sinon.
        /// </param>
        public bool ChangeFrom(object sender, object value, bool applyToPersistedValue)
        {
            bool result = true;
            
            if (IsWritable())
            {
                result = From(sender, value, applyToPersistedValue);
            }
            
            return result;
        }
        /// <summary>
        /// Change la valeur de l'attribut fournie sous la forme d'un chaîne de caractères.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="value">Valeur du changement.</param>
        public bool ChangeFromString (object sender, string value)
        {
            bool result = true;
            
            if (IsWritable())
            {
                result = FromString(sender, value, IsDirectMode);
            }
            return result;
        }
        /// <summary>
        /// Change la valeur de l'attribut fournie sous la forme d'un chaîne de caractères.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="value">Valeur du changement.</param>
        /// <param name="applyToPersistedValue"> 
        /// True pour que la nouvelle valeur soit persistante, false sinon.
        /// </param>
        public bool ChangeFromString(object sender, string value, bool applyToPersistedValue)
        {
            bool result = true;
            
            if (IsWritable())
            {
                result = FromString(sender, value, applyToPersistedValue);
            }
            
            return result;
        }

        /// <summary>
        /// Change la valeur de l'attribut fournie sous la forme d'une chaîne hexadécimale.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="value">Valeur du changement.</param>
        public bool ChangeFromHexString(object sender, string value)
        {
            bool result = true;
            
            if (IsWritable())
            {
                result = FromHexString(sender, value, IsDirectMode);
            }
            return result;
        }

        /// <summary>
        /// Change la valeur de l'attribut fournie sous la forme d'une chaîne hexadécimale.
        /// </summary>
        /// <param name="sender">L'élément qui a répercuté l'opération.</param>
        /// <param name="value">Valeur du changement.</param>
        /// <param name="applyToPersistedValue"> 
        /// True pour que la nouvelle valeur soit persistante, false sinon.
        /// </param>
        public bool ChangeFromHexString(object sender, string value, bool applyToPersistedValue)
        {
            bool result = true;
            
            if (IsWritable())
            {
                result = FromHexString(sender, value, applyToPersistedValue);
            }
            
            return result;
        }

        /// <summary>
        /// Fixe la valeur par défaut de l'attribut.
        /// </summary>
        /// <param name="defaultValue">La valeur par défaut de l'attribut.</param>
        /// <returns>True si la valeur par défaut a put être fixée.</returns>
        public virtual bool SetDefaultValue(string defaultValue)
        {
            return ChangeFromString(null, defaultValue, true);
        }
	 
	    // Change la valeur de l'attribut fournie sous la forme d'une chaîne de caractères.
	    // Une nouvelle version qui tient compte des valeurs descriptives.
	    public bool ChangeFromDisplayedString(object sender, string displayedValue)
	    {
            bool result = true;

            if (IsWritable())
            {
                result = this.FromDisplayedValue(sender, displayedValue, IsDirectMode);
            }

            return result;
        }

        public bool ChangeFromDisplayedString(object sender, string displayedValue, bool applyToPersistedValue)
	    {
            bool result = true;
            
            if(IsWritable())
            {
                result = this.FromDisplayedValue(sender, displayedValue, applyToPersistedValue);
            }
            
            return result;
        }

	    //indique si l'attribut a été modifié.
	    public abstract bool Modified {get;}			

	    // Valide les modifications de l'attribut.
	    public abstract bool ApplyChanges();

	    // Annule les modifications de l'attribut.
	    public abstract bool CancelChanges();
	
	    #endregion

    #region Implementation of IElement

        /// <summary>
        /// Initialise un attribut en fonction du descripteur dont il référence.
        /// </summary>
        /// <param name="myDescriptor">Le descripteur référencé par l'attribut.</param>
		public virtual void Initialize (ParametersManager.Descriptors.Properties.IAttributeDescriptor myDescriptor)
		{
            lock (this)
            {
                // récupération du managers de services
                if (myDescriptor.GetRootValorizator() != null)
                {
                    ServicesManager = myDescriptor.GetRootValorizator().ServicesManager;
                }

                FromString(null, initialValue, true);
            }
		}

        private ArchitectureLayer.Services.IServicesManager ServicesManager;

        /// <summary>
        /// Indique si le gestionnaires de services est en mode DTM.
        /// Attention, ne pas utiliser cette propriété dans le service thread safe.
        /// </summary>
        public bool IsDirectMode
        {
            get
            {
                lock (this)
                {
                    if (this.ServicesManager != null)
                    {
                        return this.ServicesManager.GetDtmMode() == KernelInterfaces.Architecture.DtmMode.Direct;
                    }

                    return true;
                }
            }
        }

		#region implementation de IElement

        /// <summary>
        /// Fournit l'élément donné par son chemin d'accès.
        /// </summary>
        /// <param name="childPath">Chemin d'accès de l'élément recherche.</param>
		public override IElement GetChild(string childPath)
		{
            IElement result = null;

            String firstNode = ElementPath._GetFirstNode(childPath);
            String firstNodeType = ElementPath._GetFirstElementType(firstNode);
            String firstNodeId = ElementPath._GetFirstElementId(firstNode);

            result = getIdentifiedChild(firstNodeType, firstNodeId);

            if (result != null)
            {
                childPath = ElementPath._RemoveFirstNode(childPath);

                if (!String.IsNullOrEmpty(childPath))
                {
                    result = result.GetChild(childPath);
                }
            }

            return result;
		}

	#endregion
	
	#region Implementation de IReleaseable

        /// <summary>
        /// Release les ressources
        /// </summary>
		public virtual void Release()
		{
            ReleaseExternalLinkManager();
            ValueChanged = null;
    	}

        private void ReleaseExternalLinkManager()
        {
            if (ExternalLinkManager != null)
            {
                ExternalLinkManager.Release();
                ExternalLinkManager = null;
            }
        }

	#endregion

	#endregion

	#region methodes protegees
		
		// Indique si l'atribut peut-être valorisé.
		protected bool IsWritable()
		{
            bool isWritable = !this.IsConstant();
            if (ExternalLinkManager != null && ExternalLinkManager.LinkType == Descriptors.RemoteAccess.ExternalLinkData.LinkType.Remote)
            {
                isWritable = false;
            }
            return isWritable;
        }

        protected bool IsWritableFromMaster()
        {
            return !this.IsConstant() ;
        }

        public bool ChangeFromMasterString(object sender, string value)
        {
            bool result = true;
            if (IsWritableFromMaster())
            {
                result = FromString(sender, value, IsDirectMode);
            }
            return result;
        }

        public bool ChangeFromMasterString(object sender, string value, bool applyToPersistedValue)
        {
            bool result = true;
            if (IsWritableFromMaster())
            {
                result = FromString(sender, value, applyToPersistedValue);
            }
            return result;
        }
		
		// Fournie l'élément du type et de l'identifiant fourni.
		protected virtual IElement getIdentifiedChild(string childType, string childId)
		{
			Attribute result = null;

			// Interroge les sous éléments s'ils existent.
			if (this.properties != null)
			{
				lock(this.properties)
				{
					switch (childType)
					{
						case "PPT":
						{
                            this.properties.TryGetValue(childId, out result);
							break;
						}
					}
				}
			}

			return result;
		}

        // Change la valeur de l'attribut fournie sous la forme d'une chaîne de caractères.
        // Une nouvelle version qui tient compte des valeurs descriptives.
        protected virtual bool FromDisplayedValue(object sender, string displayedValue)
        {
            return FromString(sender, displayedValue);
        }

        protected virtual bool FromDisplayedValue(object sender, string displayedValue, bool applyToPersistedValue)
        {
            return FromString(sender, displayedValue, applyToPersistedValue);
        }
	
		// Change la valeur de l'attribut fournie sous la forme d'un object valuer.
		protected abstract bool From(object sender, Object value);

        protected abstract bool From(object sender, Object value, bool applyToPersistedValue);

		// Change la valeur de l'attribut fournie sous la forme d'un chaîne de caractères ;
		protected abstract bool FromString(object sender, String value);

        protected abstract bool FromString(object sender, String value, bool applyToPersistedValue);

		// Change la valeur de l'attribut fournie sous la forme d'un chaîne de caractères hexa ;
		protected abstract bool FromHexString(object sender, String value);

        protected abstract bool FromHexString(object sender, String value, bool applyToPersistedValue);

		// Ajoute une propriété à l'attribut.
		public void AddProperty(Attribute property)
		{
			if (this.properties == null)
				this.properties = new ElementDictionary<Attribute>();

			lock(this.properties)
			{
				if (property != null)
				
					if (!this.properties.ContainsKey(property))
					{
						this.properties.Add(property);
						property.Parent = this;
					}
			}
		}

        // Notification de changement de valeur à destination de la carte IHM.
        protected void NotifyValueChanged(object sender)
        {
            // Notification pour les modifications non persistantes
            if ((ValueChanged != null) && (!this.ISConstant))
            {
                ValueChanged(sender, this);
            }

            // Notification pour les autres services (connexion maître.
            // Serveur MTM).
            lock (this)
            {
                if (ServicesManager != null && IsRootUpdated)
                {
                    ServicesManager.ExecuteInternalService("ParametersManagerServices",
                                                           new object[] { ParametersManager.Services.PMServicesType.OnAttributeValueChanged, 
                                                                          this,
                                                                          sender });
                }
            }
        }

        // Notification de changement de valeur à destination de la carte IHM.
        protected void NotifyValueChanged(object sender, bool persistedValueChanged)
        {
            // Notification pour les modifications non persistantes
            if ((ValueChanged != null) && (!this.ISConstant))
            {
                ValueChanged(sender, this);
            }

            // Notification pour les autres services (connexion maître.
            // Serveur MTM).
            lock (this)
            {
                if (ServicesManager != null && IsRootUpdated)
                {
                    ServicesManager.ExecuteInternalService("ParametersManagerServices",
                                                           new object[] { ParametersManager.Services.PMServicesType.OnAttributeValueChanged, 
                                                                          this,
                                                                          sender,
                                                                          persistedValueChanged });
                }
            }
        }

    #endregion

	#region methodes privees
		
		// Met à jour les pathes.
		public override string UpdatePathes()
		{
			return ((this.Parent != null) ? ( (this.Parent is IAttribute) ? ElementPath._CreatePath(this.Parent.Path, "PPT", this.Id) : ElementPath._CreatePath(this.Parent.Path, "ATB", this.Id)) : string.Empty );
		}

        /// <summary>
        /// Permet de mettre à jour le range de la valeur
        /// </summary>
        public virtual void UpdateRange(string newRange)
        {
            if (RangeCheckRequired)
            {
                InitializeRange();
                valuesRange.UpdateRange(this.dataType, newRange);
            }
        }
    #endregion

    private IExternalLinkManager externalLinkManager;

    private List<string> linkedParmaters;
    public void AddLinkedParameters(string parameterPath)
    {
        if (!string.IsNullOrEmpty(parameterPath))
        {
            if (this.linkedParmaters == null)
            {
                this.linkedParmaters = new List<string>();
            }

            if (this.linkedParmaters!=null && !this.linkedParmaters.Contains(parameterPath))
            {
                this.linkedParmaters.Add(parameterPath);
            }
        }
    }

    public IList<string> GetLinkedParameters()
    {
        return linkedParmaters;
    }
}

	#endregion

}
