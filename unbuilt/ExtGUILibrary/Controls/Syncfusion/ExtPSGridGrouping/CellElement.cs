namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
{
    using System.Globalization;

    using ExtGUILibrary.Common;
    using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.CustomCellModels;
    using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;

    using ParametersManager;
    using ParametersManager.Services;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Ranges;
    using ParametersManager.Valorizations.Attributes.Enum;
    using ParametersManager.Valorizations.Parameters;
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    /// <summary>
    /// Implémente les fonctionnalités d'une cellule pour le module Extended GUI.
    /// </summary>
    internal sealed class CellElement : ICellConversion
    {
        #region Events

        /// <summary>
        /// Evènement déclenché avant la transition d'un état à un autre.
        /// </summary>
        public event EventHandler<StateTransitionEventArgs> BeforeStateTransition;

        /// <summary>
        /// Evènement déclenché après la transition d'un état à un autre.
        /// </summary>
        public event EventHandler<StateTransitionEventArgs> AfterStateTransition;

        /// <summary>
        /// Evènement déclenché en cas de changement de valeur d'édition.
        /// </summary>
        public event EventHandler<CellValueChangedEventArgs> EditValueChanged;

        /// <summary>
        /// Evènement déclenché en cas de changement de l'état de cacher ou montrer la ligne de la cellule.
        /// </summary>
        public event EventHandler<HideRowChangedEventArgs> HideRowChanged;

        #endregion Events

        #region Fieds

        /// <summary>
        /// L'identificateur unique de la ligne dans le tableau qui contient cette cellule.
        /// </summary>
        private string m_rowId;

        /// <summary>
        /// L'identificateur unique de la colonne dans le tableau qui contient cette cellule.
        /// </summary>
        private string m_colId;

        /// <summary>
        /// L'attribut de valorisation pour l'affichage.
        /// </summary>
        private IExtendedAttribute m_displayAttrib;

        /// <summary>
        /// Objet Sync pour centraliser les accès à l'attribut d'affichage.
        /// </summary>
        private object m_displayAttribSyncObject = new object();

        /// <summary>
        /// Valeur pour l'affichage en mode d'affichage.
        /// </summary>
        private string m_displayAttribValue;

        /// <summary>
        /// L'identificateur unique du widget d'affichage.
        /// </summary>
        private string m_displayWidgetId;

        /// <summary>
        /// L'attribut de valorisation pour l'édition.
        /// </summary>
        private IExtendedAttribute m_editAttrib;

        /// <summary>
        /// Objet Sync pour centraliser les accès à l'attribut d'édition.
        /// </summary>
        private object m_editAttribSyncObject = new object();

        /// <summary>
        /// Valeur pour l'affichage en mode d'édition.
        /// </summary>
        private string m_editAttribValue;

        /// <summary>
        /// L'attribut dépendant de plusieurs attributs de l'attribut récupéré à partir de <see cref="IEParameter.GetDependentAttribute(string)"/>
        /// (par exemple : pour l'affichage PP(VO,MPI)) pour mettre à jour l'affichage.
        /// </summary>
        private IExtendedAttribute m_dependentAttrib;

        /// <summary>
        /// L'identificateur unique du widget d'édition.
        /// </summary>
        private string m_editWidgetId;

        /// <summary>
        /// La propriété de l'attribut d'édition permettant de déterminer si l'attribut est en lecture seule.
        /// </summary>
        private IAttribute m_readOnlyProperty;

        /// <summary>
        /// L'attribut de valorisation pour l'état lecture seule.
        /// </summary>
        private IAttribute m_readOnlyAttribute;

        /// <summary>
        /// La propriété ou l'attribut dont la valeur est un élément de la clé de l'élément <see cref="m_ElementValueStyleDict"/>,
        /// et qui est utilisée pour récupérer le style courant de l'élément <see cref="m_ElementValueStyleDict"/> .
        /// </summary>
        private IAttribute m_styleElement;

        /// <summary>
        /// Objet Sync pour centraliser les accès à l'élément de style.
        /// </summary>
        private object m_styleElementSyncObject = new object();

        /// <summary>
        /// La valeur de l'élément de style.
        /// </summary>
        private string m_styleElementValue;

        /// <summary>
        /// Dictionnaire des styles de cellules de cette colonne pour les différentes valeurs de <see cref="m_styleElement"/> où les clés possibles sont:
        ///  - EFFECT_ENABLED : Pour les valeurs différentes aux deux du dessous mais pas aux autres.
        ///  - EFFECT_DISABLED : Pour les valeurs différentes aux deux autres.
        ///  - CELL_IGNORED : Pour les valeurs différentes à toutes les valeurs (dernière option à choisir).
        /// </summary>
        Dictionary<string, StyleDefinitionSetting> m_ElementValueStyleDict;

        /// <summary>
        /// La propriété ou l'attribut dont la valeur est utilisée pour cacher ou montrer la ligne de la cellule.
        /// </summary>
        private IAttribute m_hideRowElement;
        
        /// <summary>
        /// La valeur de l'élément qui fait cacher la ligne de la cellule.
        /// </summary>
        private string m_hideRowElementValue = string.Empty;

        /// <summary>
        /// Le type de donnée autorisé pour la cellule.
        /// </summary>
        private CellDataType m_type;

        /// <summary>
        /// L'état courant de la cellule.
        /// </summary>
        private CellStates m_state;

        /// <summary>
        /// Style par défaut. La méthode "Style" retournera un style bitmap ou texte selon les cas.
        /// </summary>
        private StyleDefinitionSetting.eStyleType m_styleType;

        /// <summary>
        /// Le mode d'affichage de la colonne de cellule.
        /// </summary>
        private ColumnSetting.eColumnDisplayType m_columnDisplayType;

        /// <summary>
        /// L'identificateur du service de <see cref="ParametersManager"/>.
        /// </summary>
        public const string PARAMETERS_MANAGER_SERVICES_ID = "ParametersManagerServices";

        /// <summary>
        /// Le service de <see cref="PARAMETERS_MANAGER_SERVICES_ID"/>.
        /// </summary>
        private ServicesManagerExecuteInternalService m_ExecuteInternalService = null;

        /// <summary>
        /// Le descripteur du service pour récupérer le service de <see cref="PARAMETERS_MANAGER_SERVICES_ID"/> .
        /// </summary>
        private GetServicesManagerExecuteInternalService m_GetExecuteInternalService = null;

        /// <summary>
        /// Le flag indiquant si le traitement de mise à jour de  <see cref="IAttribute.ChangeFromDisplayedString(object, string)"/> est en cours.
        /// </summary>
        private bool m_isInWriteEditModeValueOfEditionAttribute = false;

        /// <summary>
        /// L'élément de gestion des propriétés des colonnes de <see cref="ExtPSGridGrouping"/> .
        /// </summary>
        private ColumnSetting m_columnSetting;

        /// <summary>
        /// Le flag indiquant si la méthode de la comparaison <see cref="RowsComparer.Compare(object, object)"/> 
        /// doit prendre la valeur de l'élément de style <see cref="m_styleElement"/> comme valeur d'une colonne booléenne.
        /// </summary>
        private bool m_bSortByStylePropertyValue = false;

        #endregion Fields

        /// <summary>
        /// Constructeur d'un élément de cellule pour le module Extended GUI.
        /// </summary>
        /// <param name="rowId">L'identificateur unique de la ligne dans le tableau qui contient cette cellule.</param>
        /// <param name="colId">L'identificateur unique de la colonne dans le tableau qui contient cette cellule.</param>
        /// <param name="param">Paramètre valorisé contenant l'attribut représenté par cette cellule.</param>
        /// <param name="colSetting">La configuration de la colonne contenant cette cellule.</param>
        /// <param name="displayWidgetId">L'identificateur unique du widget d'affichage.</param>
        /// <param name="editWidgetId">L'identificateur unique du widget d'édition.</param>
        /// <param name="getServicesManagerExecuteInternalService">Le descripteur du service pour récupérer le service de <see cref="PARAMETERS_MANAGER_SERVICES_ID"/>.</param>
        public CellElement(string rowId, string colId, IParameter param, ColumnSetting colSetting, string displayWidgetId,
                           string editWidgetId, GetServicesManagerExecuteInternalService getServicesManagerExecuteInternalService)
        {
            this.m_rowId = rowId;
            m_colId = colId;
            m_columnSetting = colSetting;
            m_columnDisplayType = colSetting.ColumnDisplayType;
            m_GetExecuteInternalService = getServicesManagerExecuteInternalService;
            IsCancelEditInvoked = false;

            ICustomParameter customParam = param as ICustomParameter;
            bool hasEditAttrib = false;
            bool hasDisplayAttrib = false;

            m_displayAttrib = (IExtendedAttribute) param.GetAttribute(colSetting.DisplayParamAttribName);
            m_displayWidgetId = displayWidgetId;

            m_editAttrib = (IExtendedAttribute) param.GetAttribute(colSetting.EditParamAttribName);
            m_editWidgetId = editWidgetId;

            if (m_displayAttrib != null || m_editAttrib != null)
            {
                m_state = CellStates.CSValid;
            }
            else if (customParam != null)
            {
                hasEditAttrib = param.HasAttribute(colSetting.EditParamAttribName);
                hasDisplayAttrib = param.HasAttribute(colSetting.DisplayParamAttribName);

                if (hasEditAttrib)
                {
                    m_state = CellStates.CSValid;
                }
                else
                {
                    hasDisplayAttrib = param.HasAttribute(colSetting.DisplayParamAttribName);

                    if (hasDisplayAttrib)
                    {
                        m_state = CellStates.CSValid;
                    }
                }
            }

            m_dependentAttrib = (IExtendedAttribute) param.GetAttribute(colSetting.DependentParamAttribName);
            m_ElementValueStyleDict = colSetting.ElementValueStyleDictionary;

            if (colSetting.IsReadOnly)
            {
                m_state |= CellStates.CSReadOnly;
            }

            m_readOnlyAttribute = param.GetAttribute(colSetting.ReadOnlyAttributeName);

            if (m_readOnlyAttribute != null && !string.IsNullOrEmpty(colSetting.ReadOnlyAttributeName))
            {
                UpdateReadOnlyState(m_readOnlyAttribute, colSetting.ReadOnlyAttributeName);
            }
            else if (!string.IsNullOrEmpty(colSetting.ReadOnlyPropertyName))
            {
                UpdateReadOnlyState(m_readOnlyProperty, colSetting.ReadOnlyPropertyName);
            }

            if (m_editAttrib != null)
            {
                m_type = new CellDataType(m_editAttrib);
                m_readOnlyProperty = m_editAttrib.GetProperty(colSetting.ReadOnlyPropertyName);

                UpdateReadOnlyState(m_readOnlyProperty, colSetting.ReadOnlyPropertyName);

                if (colSetting.StyleElementType == eElementType.AttributeProperty)
                {
                    m_styleElement = m_editAttrib.GetProperty(colSetting.StyleElementName);
                }
                else if (colSetting.StyleElementType == eElementType.Attribute)
                {
                    m_styleElement = param.GetAttribute(colSetting.StyleElementName);
                }

                if (m_styleElement != null)
                {
                    m_styleElementValue = m_styleElement.AsString();
                }

                if (colSetting.HideRowElementType == eElementType.AttributeProperty)
                {
                    m_hideRowElement = m_editAttrib.GetProperty(colSetting.HideRowElementName);
                }
                else if (colSetting.HideRowElementType == eElementType.Attribute)
                {
                    m_hideRowElement = param.GetAttribute(colSetting.HideRowElementName);
                }

                m_hideRowElementValue = colSetting.HideRowElementValue;
                m_editAttribValue = GetEditModeValueOfEditionAttribute();
            }

            if (m_displayAttrib != null)
            {
                m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute();
            }
            else if (m_editAttrib != null)
            {
                m_displayAttribValue = GetDisplayModeValueOfEditionAttribute();
            }
            else if (customParam != null)
            {
                if (!string.IsNullOrEmpty(colSetting.DisplayParamAttribName) && hasDisplayAttrib)
                {
                    m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute(customParam, colSetting.DisplayParamAttribName);
                    m_editAttribValue = m_displayAttribValue;
                }
                else if (!string.IsNullOrEmpty(colSetting.EditParamAttribName) && hasEditAttrib)
                {
                    m_displayAttribValue = GetDisplayModeValueOfDisplayAttribute(customParam, colSetting.EditParamAttribName);
                    m_editAttribValue = m_displayAttribValue;
                }
            }

            m_styleType = colSetting.StyleType;

            if (colSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.Bitmap_OR_Text)
            {
                StyleDefinitionSetting style = this.Style;
                
                if (style != null)
                {
                    m_styleType = style.Type;
                }
                else
                {
                    m_styleType = StyleDefinitionSetting.eStyleType.TextStyle;
                }
            }
            
            if (m_styleElement != null && colSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.Normal
                   && colSetting.StyleType == StyleDefinitionSetting.eStyleType.BmpStyle && colSetting.StyleElementType == eElementType.AttributeProperty)
            {
                // Here we want to sort a boolean column referenced as bitmap based on the value of the style element.
                m_bSortByStylePropertyValue = true;
            }

            this.AddEventHandlers();
        }

        /// <summary>
        /// Private  constructeur par défaut.
        /// </summary>
        private CellElement()
        {
        }

        /// <summary>
        /// Libère les ressources utilisées par la classe.
        /// </summary>
        public void Release()
        {
            this.RemoveEventHandlers();
        }

        /// <summary>
        /// Destructeur.
        /// </summary>
        ~CellElement()
        {
            this.Release();
        }

        #region Gestionnaires d'événements

        /// <summary>
        /// Action dans le cas de changement de l'attribut associé à l'affichage.
        /// </summary>
        private void m_displayAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            string displayAttribValue = string.Empty;

            lock (this.m_displayAttribSyncObject)
            {
                displayAttribValue = GetDisplayModeValueOfDisplayAttribute();
            }

            if (m_displayAttribValue != displayAttribValue)
            {
                m_displayAttribValue = displayAttribValue;
                this.NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Action dans le cas de changement de l'attribut associé à l'édition.
        /// </summary>
        private void m_editAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            // La valeur d'édition peut être différente de la valeur d'affichage dans certain cas (par exemple pour la variable d'état).
            string editAttribValue = string.Empty;
            bool notifyEditValueChange = false;

            lock (this.m_editAttribSyncObject)
            {
                editAttribValue = GetEditModeValueOfEditionAttribute();
            }

            if (m_editAttribValue != editAttribValue)
            {
                m_editAttribValue = editAttribValue;
                // On notifie pas ici pour que le notifiecation la valeur d'étiquette d'affichage soit envoyé après le changement ce celle d'édition.
                notifyEditValueChange = true;
            }
            
            // Mettre à jour la valeur d'affichage s'elle n'est pas valorisée par un attribut autre que d'édition (car elle est valorisé plus haut).
            if (m_displayAttrib == null)
            {
                string displayAttribValue = string.Empty;

                lock (this.m_displayAttribSyncObject)
                {
                    displayAttribValue = GetDisplayModeValueOfEditionAttribute();
                }

                if (m_displayAttribValue != displayAttribValue)
                {
                    m_displayAttribValue = displayAttribValue;
                    notifyEditValueChange = true;
                }
            }
            
            if (notifyEditValueChange)
            {
                this.NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Action déclenchée dans le cas de changement de l'attribut dépendant,
        /// qui met à jour cette cellule dans le cas où elle utilise l'un des attributs de l'attribut dépendant
        /// (par exemple, l'affichage de PP(VO,MPI) dépend de deux attributs MPI et VO).
        /// </summary>
        private void m_dependentAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            if (m_editAttrib != null)
            {
                this.m_editAttrib_ValueChanged(sender, this.m_editAttrib);
            }

            if (m_displayAttrib != null)
            {
                this.m_displayAttrib_ValueChanged(sender, this.m_displayAttrib);
            }
        }

        /// <summary>
        /// Action dans le cas de changement de l'attribut de l'état lecture seule.
        /// </summary>
        private void m_readOnlyAttrib_ValueChanged(object sender, IAttribute attribute)
        {
            lock (this)
            {
                this.ParseAndChangeReadOnlyState(this.IsReadOnly, this.IsColumnReadOnly);
            }
        }

        /// <summary>
        /// Action dans le cas de changement de la valeur de lecture seule (de l'objet <see cref="ColumnSetting"/>).
        /// </summary>
        private void m_colSetting_ReadOnlyChanged(object sender, ReadOnlyChangedEventArgs e)
        {
            lock (this)
            {
                this.ParseAndChangeReadOnlyState(this.IsReadOnly, e.IsReadOnly);
            }
        }


        /// <summary>
        /// Action dans le cas de changement de l'élément de style de cette cellule.
        /// </summary>
        void m_styleElement_ValueChanged(object sender, IAttribute attribute)
        {
            lock (this.m_styleElementSyncObject)
            {
                m_styleElementValue = attribute.AsString();

                if (m_columnDisplayType == ColumnSetting.eColumnDisplayType.Bitmap_OR_Text)
                {
                    StyleDefinitionSetting style = this.Style;
                
                    if (style != null)
                    {
                        m_styleType = style.Type;
                    }
                    else
                    {
                        m_styleType = StyleDefinitionSetting.eStyleType.TextStyle;
                    }
                }
            }

            if (!IsEdited)
            {
                // Si la cellule n'est pas dans l'état EDIT, alors on notifie le changement de sa valeur d'édition,
                // car le style est toujours basé sur la valeur d'édition.
                // De ce fait, on modifie l'affichage de la cellule.
                this.NotifyEditValueChanged();
            }
        }

        /// <summary>
        /// Action dans le cas de changement de l'élément de l'état à cacher ou montrer la ligne de cette cellule.
        /// </summary>
        void m_hideRowElement_ValueChanged(object sender, IAttribute attribute)
        {
            if (this.HideRowChanged != null)
            {
                // La valeur d'édition ne change pas. Seulement l'état à cacher ou montrer la ligne de cette cellule change.
                this.HideRowChanged(this, new HideRowChangedEventArgs(m_rowId, HideRow));
            }
        }

        #endregion Gestionnaires d'événements

        #region Methodes

        /// <see cref="Object.ToString"/>
        public override string ToString()
        {
            // Chaîne retournée pour cette cellule dans le cas du mode d'alert sert pour la comparaison des chaînes pour le Tri.
            string strRowCell = string.Empty;

            // N'examiner cette cellule que dans le mode Normal.
            if (m_styleType == StyleDefinitionSetting.eStyleType.TextStyle)
            {
                if (this.IsEdited)
                {
                    strRowCell = EditValue;
                }
                else
                {
                    strRowCell = DisplayValue;
                }
            }

            return strRowCell;
        }
        #endregion Methodes

        #region Propriétés
        /// <summary>
        /// Obtient ou définit la valeur pour l'affichage en mode d'affichage.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                string displayAttribValue = null;

                if ((m_displayAttrib != null) || (m_editAttrib != null))
                {
                    lock (this.m_displayAttribSyncObject)
                    {
                        displayAttribValue = m_displayAttribValue;
                    }
                }
                else
                {
                    displayAttribValue = m_displayAttribValue;
                }

                return displayAttribValue;
            }

            set
            {
                m_displayAttribValue = value;
            }
        }

        /// <summary>
        /// Obtient ou définit la valeur pour l'affichage en mode d'édition.
        /// </summary>
        public string EditValue
        {
            get
            {
                string editAttribValue = null;

                if (m_bSortByStylePropertyValue && m_columnSetting.AllowSort && this.IsReadOnly && m_styleElement != null)
                {
                    lock (this.m_styleElementSyncObject)
                    {
                        editAttribValue = m_styleElementValue;
                    }
                }
                else if (m_editAttrib != null)
                {
                    lock (this.m_editAttribSyncObject)
                    {
                        editAttribValue = m_editAttribValue;
                    }
                }
                else
                {
                    editAttribValue = m_editAttribValue;
                }

                return editAttribValue;
            }

            set
            {
                string oldEditAttribValue;

                lock (this.m_editAttribSyncObject)
                {
                    oldEditAttribValue = m_editAttribValue;
                    m_editAttribValue = value;
                }

                if (!this.WriteEditModeValueOfEditionAttribute(value))
                {
                    lock (this.m_editAttribSyncObject)
                    {
                        m_editAttribValue = oldEditAttribValue;
                    }
                }
            }
        }

        /// <summary>
        /// Obtient l'état courant de la cellule.
        /// </summary>
        public CellStates State
        {
            get { return this.m_state; }
        }

        /// <summary>
        /// Obtient la valeur indiquant si cette cellule est valide, c.à.d. valorisée avec un attribut.
        /// </summary>
        public bool IsValid 
        {
            get { return _isValid(m_state); }
        }

        /// <summary>
        /// Obtient la valeur indiquant si cette cellule est en lecture seule.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly(m_state); }
        }

        /// <summary>
        /// Obtient la valeur indiquant si cette cellule de colonne est en lecture seule,, 
        /// en tenant compte des conditions de lecture seule de la colonne <see cref="ColumnSetting.IsReadOnly"/>.
        /// </summary>
        public bool IsColumnReadOnly
        {
            get
            {
                bool isColumnReadOnly = false;
                
                if (this.m_columnSetting != null)
                {
                    isColumnReadOnly = m_columnSetting.IsReadOnly;
                }

                return isColumnReadOnly;
            }
        }

        /// <summary>
        /// Obtient la valeur indiquant si cette cellule est sélectionnée.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected(m_state); }
        }

        /// <summary>
        /// Obtient la valeur indiquant si l'utilisateur a déjà modifié le contenu de cette cellule.
        /// </summary>
        public bool IsEdited
        {
            get { return _isEdited(m_state); }
        }

        /// <summary>
        /// Obtient l'identificateur unique du widget d'affichage.
        /// </summary>
        public string DisplayWidgetId
        {
            get { return m_displayWidgetId; }
        }

        /// <summary>
        /// Obtient l'identificateur unique du widget d'édition.
        /// </summary>
        public string EditWidgetId
        {
            get { return m_editWidgetId; }
        }

        /// <summary>
        /// Obtient le type de donnée autorisé pour la cellule.
        /// </summary>
        public CellDataType Type
        {
            get { return m_type; }
        }

        /// <summary>
        /// Obtient le style de la cellule en se basant sur la valeur de <see cref="m_styleElement"/>.
        /// </summary>
        public StyleDefinitionSetting Style
        {
            get
            {
                StyleDefinitionSetting currentStyle = null;
                string styleElementValue = null;

                if (m_styleElement != null)
                {
                    lock (this.m_styleElementSyncObject)
                    {
                        styleElementValue = m_styleElementValue;
                    }
                }

                if (styleElementValue != null)
                {
                    if (m_ElementValueStyleDict.ContainsKey(styleElementValue))
                    {
                        currentStyle = m_ElementValueStyleDict[styleElementValue];
                    }
                    else if (m_ElementValueStyleDict.ContainsKey(string.Empty))
                    {
                        currentStyle = m_ElementValueStyleDict[string.Empty];
                    }
                }

                return currentStyle;
            }
        }

        /// <summary>
        /// Obtient l'identificateur unique de la ligne dans le tableau qui contient cette cellule.
        /// </summary>
        public string RowId
        {
            get
            {
                return this.m_rowId;
            }
        }

        /// <summary>
        /// Obtient l'identificateur unique de la colonne dans le tableau qui contient cette cellule.
        /// </summary>
        public string ColId
        {
            get
            {
                return this.m_colId;
            }
        }

        /// <summary>
        /// Obtient le style par défaut. La méthode "Style" retournera un style bitmap ou texte selon les cas.
        /// </summary>
        public StyleDefinitionSetting.eStyleType DefaultStyleType
        {
            get
            {
                return this.m_styleType;
            }
        }

        /// <summary>
        /// Obtient le mode d'affichage de la colonne de cellule.
        /// </summary>
        public ColumnSetting.eColumnDisplayType ColumnDisplayType
        {
            get
            {
                return this.m_columnDisplayType;
            }
        }

        /// <summary>
        /// Obtient la valeur indiquant si cette cellule doit être cacher ou montrer.
        /// </summary>
        public bool HideRow
        {
            get
            {
                bool isHideRow = false;

                if (m_hideRowElement != null)
                {
                    if (m_hideRowElement is BooleanAttribute)
                    {
                        bool boolRowHeightElementValue;

                        if (bool.TryParse(m_hideRowElementValue, out boolRowHeightElementValue))
                        {
                            isHideRow = ((BooleanAttribute)m_hideRowElement).Value == boolRowHeightElementValue;
                        }
                    }
                    else
                    {
                        isHideRow = m_hideRowElement.AsString() == m_hideRowElementValue;
                    }
                }

                return isHideRow;
            }
        }

        /// <summary>
        /// Obtient ou définit la valeur indiquant si la transaction de l'ecriture dans la cellule est déjà annulée
        /// pour que l'événement <see cref="EditValueChanged"/> le notifie en fonction.
        /// </summary>
        public bool IsCancelEditInvoked { get; set; }

        #endregion PROPRIETES

        #region Internal Methods

        /// <summary>
        /// Met à l'état "Edited" cette cellule et notifie la nouvelle valeur d'édition.
        /// </summary>
        /// <param name="isEditedNew">Indique si l'état "Edited" sera activé ou désactivé.</param>
        /// <returns>True, si l'état "Edited" a été activé.</returns>
        public bool SetEditedState(bool isEditedNew)
        {
            bool cancel = false;

            if (!IsCancelEditInvoked)
            {
                lock (this)
                {
                    cancel = this.SetEditedStateInternal(isEditedNew);
                }
            }
            else
            {
                cancel = this.SetEditedStateInternal(isEditedNew);
            }

            return isEditedNew && !cancel;
        }

        /// <summary>
        /// Met à l'état "Selected" cette cellule.
        /// </summary>
        /// <param name="isSelectedNew">Indique si l'état "Selected" sera activé ou désactivé.</param>
        /// <returns>True, si l'état "Selected" a été activé.</returns>
        public bool SetSelectedState(bool isSelectedNew)
        {
            bool cancel = false;

            lock (this)
            {
                if (this.IsSelected != isSelectedNew)
                {
                    CellStates oldState = m_state;
                    CellStates newState = m_state ^ CellStates.CSSelected;

                    if (this.BeforeStateTransition != null)
                    {
                        StateTransitionEventArgs stateTransitionEventArgs = new StateTransitionEventArgs(
                            CellStates.CSSelected, _isSelected(newState), oldState, m_editAttrib);

                        this.BeforeStateTransition(this, stateTransitionEventArgs);

                        oldState = m_state;
                        newState = m_state ^ CellStates.CSSelected;

                        cancel = stateTransitionEventArgs.Cancel;
                    }

                    if (!isSelectedNew || !cancel)
                    {
                        m_state = newState;

                        if (this.AfterStateTransition != null)
                        {
                            this.AfterStateTransition(
                                this, new StateTransitionEventArgs(CellStates.CSSelected, _isSelected(newState), newState, m_editAttrib));
                        }
                    }
                }
            }

            return isSelectedNew && !cancel;
        }

        /// <summary>
        /// Met à l'état "ReadOnly" cette cellule et règle les modes d'affichage et édition en fonction de ces valeurs.
        /// </summary>
        /// <param name="isReadOnlyNew">Indique si l'état "ReadOnly" sera activé ou désactivé.</param>
        /// <returns>True, si l'état "ReadOnly" a été activé.</returns>
        public bool SetReadOnlyState(bool isReadOnlyNew)
        {
            lock (this)
            {
                this.ParseAndChangeReadOnlyState(this.IsReadOnly, isReadOnlyNew);
                return this.IsReadOnly;
            }
        }

        /// <summary>
        /// Notifie la valeur d'affichage courante.
        /// </summary>
        public void NotifyDisplayValueChanged()
        {
            if (this.EditValueChanged != null)
            {
                this.EditValueChanged(this, new CellValueChangedEventArgs(m_rowId, m_colId, m_displayAttribValue));
            }
        }

        /// <summary>
        /// Notifie la valeur d'édition courante.
        /// </summary>
        public void NotifyEditValueChanged()
        {
            if (this.EditValueChanged != null)
            {
                string editAttribValue;

                if (m_bSortByStylePropertyValue && m_columnSetting.AllowSort && this.IsReadOnly && m_styleElement != null)
                {
                    lock (this.m_styleElementSyncObject)
                    {
                        editAttribValue = m_styleElementValue;
                    }
                }
                else 
                {
                    lock (this.m_editAttribSyncObject)
                    {
                        editAttribValue = m_editAttribValue;
                    }
                }

                this.EditValueChanged(this, new CellValueChangedEventArgs(m_rowId, m_colId, editAttribValue));
            }
        }

        /// <summary>
        /// Met à jour le type de le type de donnée autorisé pour la cellule.
        /// </summary>
        public void UpdateDataType()
        {
            m_type = new CellDataType(m_editAttrib);
        }

        /// <summary>
        /// Met à jour les attributs de cette cellule.
        /// </summary>
        public void UpdateAttributes()
        {
            if (m_editAttrib != null)
            {
                this.m_editAttrib_ValueChanged(this, m_editAttrib);
            }

            if (m_displayAttrib != null)
            {
                this.m_displayAttrib_ValueChanged(this, m_displayAttrib);
            }
        }

        /// <summary>
        /// Obtient la liste des valeurs possibles pour l'attribut d'édition.
        /// </summary>
        /// <returns>La liste des valeurs possibles associées à l'attribut d'édition, si l'attribut de l'édition a des valeurs possibles.</returns>
        public StringCollection GetPossibleValuesOfEditionAttribute()
        {
            StringCollection possibleValues = new StringCollection();

            if (m_editAttrib != null && m_editAttrib.Range != null)
            {
                foreach (IValueRange inclusionRange in m_editAttrib.Range.AllowedValues)
                {
                    ISetRange setAllowed = inclusionRange as ISetRange;

                    if (setAllowed != null)
                    {
                        foreach (object value in setAllowed.Values)
                        {
                            possibleValues.Add(Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                    }
                }

                foreach (IValueRange exclusionRange in m_editAttrib.Range.ForbiddenValues)
                {
                    ISetRange setForbidden = exclusionRange as ISetRange;

                    if (setForbidden != null)
                    {
                        foreach (object value in setForbidden.Values)
                        {
                            possibleValues.Remove(Convert.ToString(value, CultureInfo.InvariantCulture));
                        }
                    }
                }

                if (m_editAttrib is IEnumerableAttribute)
                {
                    IEnumerableAttribute ie = m_editAttrib as IEnumerableAttribute;
                    StringCollection displayedValues = possibleValues;
                    possibleValues = new StringCollection();

                    foreach (string value in displayedValues)
                    {
                        possibleValues.Add(ie.GetDisplayedValueFromCode(value));
                    }
                }
            }

            return possibleValues;
        }

        /// <summary>
        /// Obtient la valeur de l'attribut d'édition pour l'affichage en mode d'édition.
        /// </summary>
        public string GetEditModeValueOfEditionAttribute()
        {
            string attribValue = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    // Dans le cas de variable d'état, l'évaluation de la méthode AsDisplayedValue peut causer une exception car la valeur
                    // n'est pas prise à cet instant-là en considération (il y a un écart de temps) et ceci pour la première fois.
                    // On évite cette exception en testant retValues.
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_EDIT_VALUE, m_editAttrib });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string) retValues[0];
                }
            }

            return attribValue;
        }

        /// <summary>
        /// Obtient la valeur de l'attribut d'édition pour l'affichage en mode d'affichage.
        /// </summary>
        /// <returns>La valeur de l'attribut d'édition avec l'unité de l'affichage.</returns>
        public string GetDisplayModeValueOfEditionAttribute()
        {
            string attribValue = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    // Dans le cas de variable d'état, l'évaluation de la méthode AsDisplayedValue peut causer une exception car la valeur
                    // n'est pas prise à cet instant-là en considération (il y a un écart de temps) et ceci pour la première fois.
                    // On évite cette exception en testant retValues.
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_DISPLAY_VALUE, m_editAttrib });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string) retValues[0];
                }
            }

            return attribValue;
        }

        /// <summary>
        /// Obtient la valeur de l'attribut d'affichage pour l'affichage en mode d'affichage.
        /// </summary>
        /// <returns>La valeur de l'attribut d'affichage avec l'unité de l'affichage.</returns>
        public string GetDisplayModeValueOfDisplayAttribute()
        {
            string attribValue = m_displayAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_DISPLAY_VALUE, m_displayAttrib });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string)retValues[0];
                }
            }

            return attribValue;
        }

        /// <summary>
        /// Obtient la valeur d'affichage d'un attribut d'un paramètre personnalisé pour l'affichage en mode d'affichage.
        /// </summary>
        /// <param name="parameter">Le paramètre personnalisé contenant l'attribut.</param>
        /// <param name="attributeId">L'identificateur de l'attribut.</param>
        /// <returns>La valeur d'affichage de l'attribut, ou <c>null</c> si le service n'est pas disponible.</returns>
        public string GetDisplayModeValueOfDisplayAttribute(ICustomParameter parameter, string attributeId)
        {
            string attribValue = null;

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_DISPLAY_VALUE, parameter, attributeId });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string)retValues[0];
                }
            }

            return attribValue;
        }

        /// <summary>
        /// Obtient la chaîne incrémentée de l'attribut d'édition donnée à partir de la chaîne donnée.
        /// </summary>
        /// <param name="oldValue">L'ancienne chaîne à incrémenter.</param>
        /// <returns>La chaîne incrémentée de l'attribut d'édition donnée à partir de la chaîne donnée en paramètre <paramref name="oldValue"/>.</returns>
        public string GetEditModeIncrementedValueOfEditionAttribute(string oldValue)
        {
            string attribValue = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    // Dans le cas de variable d'état, l'évaluation de la méthode AsDisplayedValue peut causer une exception car la valeur
                    // n'est pas prise à cet instant-là en considération (il y a un écart de temps) et ceci pour la première fois.
                    // On évite cette exception en testant retValues.
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_INCREMENTED, m_editAttrib, oldValue });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string) retValues[0];
                }
            }
            else
            {
                double db;
                if (double.TryParse(oldValue, out db))
                {
                    attribValue = (db + 1.0).ToString(CultureInfo.InvariantCulture);
                }
            }

            return attribValue;
        }

        /// <summary>
        /// Obtient la chaîne décrémentée de l'attribut d'édition donnée à partir de la chaîne donnée.
        /// </summary>
        /// <param name="oldValue">L'ancienne chaîne à décrémenter.</param>
        /// <returns>La chaîne décrémentée de l'attribut d'édition donnée à partir de la chaîne donnée en paramètre <paramref name="oldValue"/>.</returns>
        public string GetEditModeDecrementedValueOfEditionAttribute(string oldValue)
        {
            string attribValue = m_editAttrib.AsDisplayedValue();

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    // Dans le cas de variable d'état, l'évaluation de la méthode AsDisplayedValue peut causer une exception car la valeur
                    // n'est pas prise à cet instant-là en considération (il y a un écart de temps) et ceci pour la première fois.
                    // On évite cette exception en testant retValues.
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_DECREMENTED, m_editAttrib, oldValue });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    attribValue = (string) retValues[0];
                }
            }
            else
            {
                double db;
                if (double.TryParse(oldValue, out db))
                {
                    attribValue = (db - 1.0).ToString(CultureInfo.InvariantCulture);
                }
            }
            return attribValue;
        }

        /// <summary>
        /// Vérifie si la valeur donnée est entièrement inclue dans une des plages acceptées par l'attribut d'édition.
        /// </summary>
        /// <param name="value">La valeur à vérifier.</param>
        /// <returns>True, si la valeur donnée est entièrement inclue dans une des plages acceptées par l'attribut d'édition.</returns>
        public bool IsValueInRangeOfEditionAttribute(string value)
        {
            bool isInRange = false;

            if (ExecuteInternalService != null)
            {
                object[] retValues = null;

                try
                {
                    // Dans le cas de variable d'état, l'évaluation de la méthode AsDisplayedValue peut causer une exception car la valeur
                    // n'est pas prise à cet instant-là en considération (il y a un écart de temps) et ceci pour la première fois.
                    // On évite cette exception en testant retValues.
                    retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_IS_IN_RANGE, m_editAttrib, value });
                }
                catch
                {
                    retValues = null;
                }

                if (retValues != null && retValues.Length > 0)
                {
                    isInRange = (bool)retValues[0];
                }
            }

            return isInRange;
        }

        /// <summary>
        /// Ecrit la valeur donnée en respectant toutes les conditions de l'attribut d'édition lors de son écriture dans l'arbre de paramètres.
        /// </summary>
        /// <param name="newValue">La valeur à écrire.</param>
        /// <returns>True, si la valeur donnée a été écrite dans cet attribut d'édition.</returns>
        public bool WriteEditModeValueOfEditionAttribute(string newValue)
        {
            bool ok = false;

            if (!m_isInWriteEditModeValueOfEditionAttribute)
            {
                m_isInWriteEditModeValueOfEditionAttribute = true;

                if (ExecuteInternalService != null)
                {
                    object[] retValues = null;

                    try
                    {
                        retValues = ExecuteInternalService(PARAMETERS_MANAGER_SERVICES_ID, new object[] { PMServicesType.PMST_WRITE_EDIT_VALUE, m_editAttrib, newValue, this });
                    }
                    catch
                    {
                        retValues = null;
                    }

                    if (retValues != null && retValues.Length > 0)
                    {
                        ok = (bool)retValues[0];
                    }
                }
                else
                {
                    ok = m_editAttrib.ChangeFromDisplayedString(this, newValue);
                }

                m_isInWriteEditModeValueOfEditionAttribute = false;
            }

            return ok;
        }

        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Ajouter les gestionnaires d'événements à cet élément.
        /// </summary>
        private void AddEventHandlers()
        {
            if (m_editAttrib != null)
            {
                m_editAttrib.ValueChanged += this.m_editAttrib_ValueChanged;

                if (m_readOnlyAttribute != null)
                {
                    m_readOnlyAttribute.ValueChanged += this.m_readOnlyAttrib_ValueChanged;
                }

                if (m_readOnlyProperty != null)
                {
                    m_readOnlyProperty.ValueChanged += this.m_readOnlyAttrib_ValueChanged;
                }

                if (m_styleElement != null)
                {
                    m_styleElement.ValueChanged += this.m_styleElement_ValueChanged;
                }

                if (m_hideRowElement != null)
                {
                    m_hideRowElement.ValueChanged += this.m_hideRowElement_ValueChanged;
                }
            }

            if (m_displayAttrib != null)
            {
                m_displayAttrib.ValueChanged += this.m_displayAttrib_ValueChanged;
            }

            if (m_dependentAttrib != null)
            {
                m_dependentAttrib.ValueChanged += this.m_dependentAttrib_ValueChanged;
            }

            // Gérer l'état lecture seule de la colonne.
            if (m_columnSetting != null)
            {
                // L'événement est enregistrée seulement dans l'objet CellElement.
                // Lors de la notification , tous les objet CellElement sont notifiés d'événement consultant la liste globale d'objets CellElement
                // où la clé d'accès est le nom de colonne de l'objet CellElement.
                m_columnSetting.ReadOnlyChanged += new EventHandler<ReadOnlyChangedEventArgs>(m_colSetting_ReadOnlyChanged);
            }
        }

        /// <summary>
        /// Enlever les gestionnaires d'événements de cet élément.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (m_editAttrib != null)
            {
                m_editAttrib.ValueChanged -= this.m_editAttrib_ValueChanged;

                if (m_readOnlyAttribute != null)
                {
                    m_readOnlyAttribute.ValueChanged -= this.m_readOnlyAttrib_ValueChanged;
                }

                if (m_readOnlyProperty != null)
                {
                    m_readOnlyProperty.ValueChanged -= this.m_readOnlyAttrib_ValueChanged;
                }

                if (m_styleElement != null)
                {
                    m_styleElement.ValueChanged -= this.m_styleElement_ValueChanged;
                }

                if (m_hideRowElement != null)
                {
                    m_hideRowElement.ValueChanged -= this.m_hideRowElement_ValueChanged;
                }
            }

            if (m_displayAttrib != null)
            {
                m_displayAttrib.ValueChanged -= this.m_displayAttrib_ValueChanged;
            }

            if (m_dependentAttrib != null)
            {
                m_dependentAttrib.ValueChanged -= this.m_dependentAttrib_ValueChanged;
            }

            if (m_columnSetting != null)
            {
                m_columnSetting.ReadOnlyChanged -= this.m_colSetting_ReadOnlyChanged;
            }
        }

        /// <summary>
        /// Met à l'état "Edited" cette cellule et notifie la nouvelle valeur d'édition.
        /// </summary>
        /// <param name="isEditedNew">Indique si l'état "Edited" sera activé ou désactivé.</param>
        /// <returns>True, si le changement d'état a été annulé.</returns>
        private bool SetEditedStateInternal(bool isEditedNew)
        {
            bool cancel = false;

            if (this.IsEdited != isEditedNew)
            {
                CellStates oldState = m_state;
                CellStates newState = m_state ^ CellStates.CSEdited;

                if (this.IsReadOnly || !this.IsValid)
                {
                    // The cell is read-only or not valued: editing is refused.
                    cancel = true;
                }
                else if (this.BeforeStateTransition != null)
                {
                    StateTransitionEventArgs stateTransitionEventArgs = new StateTransitionEventArgs(
                        CellStates.CSEdited, _isEdited(newState), oldState, m_editAttrib);

                    this.BeforeStateTransition(this, stateTransitionEventArgs);

                    oldState = m_state;
                    newState = m_state ^ CellStates.CSEdited;

                    cancel = stateTransitionEventArgs.Cancel;
                }

                if (!isEditedNew || !cancel)
                {
                    m_state = newState;

                    if (!isEditedNew)
                    {
                        this.NotifyEditValueChanged();
                    }

                    if (this.AfterStateTransition != null)
                    {
                        this.AfterStateTransition(
                            this, new StateTransitionEventArgs(CellStates.CSEdited, _isEdited(newState), newState, m_editAttrib));
                    }
                }
            }

            return cancel;
        }

        
        /// <summary>
        /// Change l'état lecture seule et notifie la nouvelle valeur d'édition.
        /// </summary>
        /// <param name="isReadOnlyOld">Indique si l'ancien état était en activé ou désactivé.</param>
        /// <param name="isReadOnlyNew">Indique si le nouvel état est en activé ou désactivé.</param>
        private void ChangeReadOnlyState(bool isReadOnlyOld, bool isReadOnlyNew)
        {
            if (isReadOnlyOld != isReadOnlyNew)
            {
                CellStates oldState = m_state;
                CellStates newState = m_state ^ CellStates.CSReadOnly;

                if (this.BeforeStateTransition != null)
                {
                    this.BeforeStateTransition(
                        this, new StateTransitionEventArgs(CellStates.CSReadOnly, _isReadOnly(newState), oldState, m_editAttrib));

                    oldState = m_state;
                    newState = m_state ^ CellStates.CSReadOnly;
                }

                // Force the updating of the edit value because the style depends on the read-only state.
                m_state = newState;
                this.NotifyEditValueChanged();

                if (this.AfterStateTransition != null)
                {
                    this.AfterStateTransition(
                        this, new StateTransitionEventArgs(CellStates.CSReadOnly, _isReadOnly(newState), newState, m_editAttrib));
                }
            }
        }

        /// <summary>
        /// Parcourir les objets <see cref="IAttribute"/> liés à l'état lecture seule ( <see cref="m_readOnlyAttribute"/>, <see cref="m_readOnlyProperty"/>)
        /// et changer l'état lecture seule si l'un d'eux a une valeur booléenne valide.
        /// </summary>
        /// <param name="isReadOnlyOld">Indique si l'ancien état était en activé ou désactivé.</param>
        /// <param name="isReadOnlyNew">Indique si le nouvel état est en activé ou désactivé.</param>
        private void ParseAndChangeReadOnlyState(bool isReadOnlyOld, bool isReadOnlyNew)
        {
            bool validReadOnlyChanged = false;

            if (m_readOnlyAttribute != null)
            {
                bool isReadOnlyAttribValue;

                if (this.ParseBoolFromString(m_readOnlyAttribute.AsString(), out isReadOnlyAttribValue))
                {
                    isReadOnlyNew |= isReadOnlyAttribValue;
                    validReadOnlyChanged = true;
                }
            }

            if (m_readOnlyProperty != null)
            {
                bool isReadOnlyPropertyValue;

                if (this.ParseBoolFromString(m_readOnlyProperty.AsString(), out isReadOnlyPropertyValue))
                {
                    isReadOnlyNew |= isReadOnlyPropertyValue;
                    validReadOnlyChanged = true;
                }
            }
            
            if (validReadOnlyChanged || (m_readOnlyAttribute == null && m_readOnlyProperty == null))
            {
                this.ChangeReadOnlyState(isReadOnlyOld, isReadOnlyNew);
            }
        }

        /// <summary>
        /// Parcourir une chaîne de caractéres pour obtenir la valeur booléenne qu'elle représente.
        /// </summary>
        /// <param name="strBoolean">La chaîne à analyzer. Elle pourrait contenir une valeur booléenne en la forme "False" / "True"
        /// ou un entier ("0" pour faux, toute autre valeur pour vrai).</param>
        /// <param name="bBoolean">La valeur booléenne obtenue (cela ne peut devenir True que si strBoolean contient une chaîne
        /// qui représente un booléen.</param>
        /// <returns>True si la chaîne a pu être analysée comme un booléen ou un entier.</returns>
        private bool ParseBoolFromString(string strBoolean, out bool bBoolean)
        {
            bool success = false;
            bBoolean = false;

            if (strBoolean != null && strBoolean.Length > 0)
            {
                try
                {
                    success = bool.TryParse(strBoolean, out bBoolean);
                }
                catch (FormatException)
                {
                }

                if (!success)
                {
                    int iBoolean = 0;

                    try
                    {
                        success = int.TryParse(strBoolean, NumberStyles.Any, CultureInfo.InvariantCulture, out iBoolean);

                        if (success)
                        {
                            bBoolean = iBoolean != 0;
                        }
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
            }

            return success;
        }

        #endregion Private Methods

        #region Static methods

        /// <summary>
        /// Vérifie si l'état est valide, c.à.d. l'élément de la <see cref="CellElement"/> est valorisée avec un attribut.
        /// (voir <see cref="IsValid"/>).
        /// </summary>
        private static bool _isValid(CellStates state)
        {
            return (state & CellStates.CSValid) == CellStates.CSValid;
        }

        /// <summary>
        /// Vérifie si l'état est en "ReadOnly" (voir <see cref="IsReadOnly"/>).
        /// </summary>
        private static bool _isReadOnly(CellStates state)
        {
            return (state & CellStates.CSReadOnly) == CellStates.CSReadOnly;
        }

        /// <summary>
        /// Vérifie si l'état est en "Selected" (voir <see cref="IsSelected"/>).
        /// </summary>
        private static bool _isSelected(CellStates state)
        {
            return (state & CellStates.CSSelected) == CellStates.CSSelected;
        }

        /// <summary>
        /// Vérifie si l'état est en "Edited" (voir <see cref="IsEdited"/>).
        /// </summary>
        private static bool _isEdited(CellStates state)
        {
            return (state & CellStates.CSEdited) == CellStates.CSEdited;
        }

        #endregion Static methods

        /// <summary>
        /// Met à jour l'état lecture seule de cet élément en utilisant une propriété (<paramref name="readOnlyAttrib"/>) ou à défaut son nom (voir <paramref name="attribName"/>).
        /// </summary>
        /// <param name="readOnlyAttrib">Propriété de l'état lecture seule.</param>
        /// <param name="attribName">Nom de l'attribut de lecture seule utilisée si <paramref name="readOnlyAttrib"/> est <c>null</c>.</param>
        private void UpdateReadOnlyState(IAttribute readOnlyAttrib, string attribName)
        {
            bool isReadOnlyValue;

            if (readOnlyAttrib != null)
            {
                if (this.ParseBoolFromString(readOnlyAttrib.AsString(), out isReadOnlyValue))
                {
                    if (isReadOnlyValue)
                    {
                        m_state |= CellStates.CSReadOnly;
                    }
                }
            }
            else
            {
                if (this.ParseBoolFromString(attribName, out isReadOnlyValue))
                {
                    if (isReadOnlyValue)
                    {
                        m_state |= CellStates.CSReadOnly;
                    }
                }
            }
        }

        /// <summary>
        /// Obtient le service de l'identificateur <see cref="PARAMETERS_MANAGER_SERVICES_ID"/> .
        /// </summary>
        private ServicesManagerExecuteInternalService ExecuteInternalService
        {
            get
            {
                if (m_ExecuteInternalService == null && m_GetExecuteInternalService != null)
                {
                    m_ExecuteInternalService = m_GetExecuteInternalService();
                }

                return m_ExecuteInternalService;
            }
        }
    }
}
