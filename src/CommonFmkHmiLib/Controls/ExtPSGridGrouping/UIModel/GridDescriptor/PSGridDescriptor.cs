using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Syncfusion.Windows.Forms.Grid;
using System.Windows.Forms;
using Syncfusion.Grouping;
using Syncfusion.Windows.Forms.Grid.Grouping;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using System.Drawing;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.CustomCellModels;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.Dictionaries;
using CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.DataTables;

namespace CommonFmkHmiLib.Controls.ExtPSGridGrouping.UIModel.GridDescriptor
{
    /// <summary>
    ///     Classe PSGridDescriptor
    /// </summary>
    /// <remarks>
    ///     Cette classe divise la grid en deux zones : la premiere zone appelée m_gridHeaderBar qui represent les entêtes des 
    ///     colonnes et la deuxième zone appelée m_parentGrid qui est le corps des données.
    /// </remarks>
    internal sealed class PSGridDescriptor : IGridDescriptor
    {
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        /// Item de la grille des entêtes des colonnes
        /// </remarks>
        private GridGroupingControl m_gridHeaderBar;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        ///  Item courant de la grille
        /// </remarks>
        private GridGroupingControl m_parentGrid;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        ///  Item de la descriptor des entêtes
        /// </remarks>
        private BaseGridDescriptor m_headerDescriptor;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        ///  Item de la descriptor du corps
        /// </remarks>
        private BaseGridDescriptor m_bodyDescriptor;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        /// Informations concernant la configuration des grilles
        /// </remarks>
        private GridSettingInfo m_gridSetting;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        /// Style de la grille
        /// </remarks>
        private GridTableStyleInfo mGridTableStyleInfo;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        /// Largeur des sliders des grilles
        /// </remarks>
        private int m_defaultVScrollBarWidth;
        private bool m_bHScrollBar_VisibleChanged_EventHandler_Added;
        /// <summary>
        /// Membre d'instance
        /// </summary>
        /// <remarks>
        /// Indique si la barre de défilement verticale est affichée
        /// </remarks>
        private bool m_verticalScroll;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// Constructeur du PSGridDescriptor
        /// </remarks>
        /// <param name="gridControl">Itme de la grille</param>
        /// <param name="gridSetting">Informations concernant la configuration des grilles</param>
        /// <param name="gridTableStyleInfo">Style d'une grille</param>
        public PSGridDescriptor(GridGroupingControl gridControl,
            GridSettingInfo gridSetting, GridTableStyleInfo gridTableStyleInfo)
        {

            m_parentGrid = gridControl;
            m_gridSetting = gridSetting;
            mGridTableStyleInfo = gridTableStyleInfo;
            m_bodyDescriptor = new FlatGridDescriptor(gridControl.TableDescriptor, gridSetting, gridTableStyleInfo);
            
            // We use custom FilterHeaderCellModel to render the FilterHeader cells
            if (m_parentGrid.TableModel.CellModels.ContainsKey("FilterColumnHeader"))
            {
                m_parentGrid.TableModel.CellModels.Remove("FilterColumnHeader");
            }

            m_parentGrid.TableModel.CellModels.Add("FilterColumnHeader",
                new GridFilterHeaderCellModel(m_parentGrid.TableModel, m_parentGrid, m_bodyDescriptor, m_gridSetting.FilterHeaderSetting));
            AddParentGridEventHandlers();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>
        /// Constructeur du PSGridDescriptor
        /// </remarks>
        /// <param name="gridControl">Itme de la grille</param>
        /// <param name="gridSetting">Informations concernant la configuration des grilles</param>
        /// <param name="hierarchyLevelList">Niveau de lignes d'une grille hiérarchique</param>
        /// <param name="gridTableStyleInfo">Style d'une grille</param>
        public PSGridDescriptor(GridGroupingControl gridControl,
            GridSettingInfo gridSetting,
            HierarchyLevelList hierarchyLevelList,
            GridTableStyleInfo gridTableStyleInfo)
        {
            m_parentGrid = gridControl;
            m_gridSetting = gridSetting;
            mGridTableStyleInfo = gridTableStyleInfo;
            m_bodyDescriptor = new HierarchizedGridDescriptor(gridControl.TableDescriptor, gridSetting,
                hierarchyLevelList, gridTableStyleInfo);
            CreateHeaderBar(gridControl, gridSetting);

            AddHeaderBarEventHandlers();
            AddParentGridEventHandlers();

        }

        /// <summary>
        /// Cette methode redimensionne les column de body
        /// </summary>
        /// <param name="vScrollBarCustomDraw">La grille du body de grille</param>
        public void ResizeAllColumns(Syncfusion.Windows.Forms.VScrollBarCustomDraw vScrollBarCustomDraw)
        {
            m_verticalScroll = (vScrollBarCustomDraw.Parent != null);
            m_defaultVScrollBarWidth = vScrollBarCustomDraw.Width;
            ResizeAllColumns(m_parentGrid.ClientSize.Width);
        }
        /// <summary>
        /// Cette methode redimensionne les column de body
        /// </summary>
        /// <param name="iGridClientWidth">La taille du body de grille</param>
        public void ResizeAllColumns(int iGridClientWidth)
        {
            int iHOffset = 0;
            int iVOffset = 0;
            if (m_parentGrid != null)
            {
                 m_parentGrid.Font = new Font(m_parentGrid.Font, m_parentGrid.Font.Style);
            }


            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.ResizeAllColumns(m_verticalScroll ? iGridClientWidth - m_defaultVScrollBarWidth : iGridClientWidth);
            }

            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnSize(m_bodyDescriptor.GetColumnSize());
                m_headerDescriptor.SetColumnsOrder(m_bodyDescriptor.GetColumnsOrder());
                FreezeHeaderBarColumns();
            }

            if (m_parentGrid != null)
            {
                iHOffset = (m_parentGrid.Size.Width - m_parentGrid.ClientSize.Width) / 2;
                iVOffset = (m_parentGrid.Size.Height - m_parentGrid.ClientSize.Height) / 2;
            }
            if (m_gridHeaderBar != null)
            {
                m_gridHeaderBar.Location = new Point(-iHOffset, -iVOffset);
                if (m_verticalScroll)
                {
                    m_gridHeaderBar.Width = iHOffset + iGridClientWidth - m_defaultVScrollBarWidth + iHOffset;
                }
                else
                {
                    m_gridHeaderBar.Width = iHOffset + iGridClientWidth + iHOffset;
                }
            }
        }
        /// <summary>
        /// Cette methode redimensionne une column de body
        /// </summary>
        /// <param name="columnId">Id grille</param>
        /// <param name="width">renvoie la largeur</param>
        public void ResizeColumn(string columnId, int width)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.ResizeColumn(columnId, width);
                FreezeHeaderBarColumns();
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.ResizeColumn(columnId, width);
            }
        }
        /// <summary>
        /// Cette méthode assigne les options necessaires de la grille
        /// </summary>
        public void SetTableOptions()
        {
            try
            {
                if (m_headerDescriptor != null)
                {
                    m_headerDescriptor.SetTableOptions();
                    m_gridHeaderBar.TableDescriptor.TopLevelGroupOptions.ShowColumnHeaders = true;
                    FreezeHeaderBarColumns();
                }

                if (m_bodyDescriptor != null)
                {
                    m_bodyDescriptor.SetTableOptions();
                    if (m_parentGrid != null && m_bodyDescriptor is HierarchizedGridDescriptor)
                    {
                        m_parentGrid.TableOptions.AllowSortColumns = false;
                    }
                }
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Cette méthode assigne les styles necessaires de la grille
        /// </summary>
        /// <param name="gridTableStyleInfo">style de la table</param>
        public void SetTableStyles(GridTableStyleInfo gridTableStyleInfo)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetTableStyles(gridTableStyleInfo);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetTableStyles(gridTableStyleInfo);
            }
        }
        public void UpdateDescriptor(GridTableStyleInfo gridTableStyleInfo, 
            Dictionary<string, int> columnSizeDict)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.UpdateDescriptor(gridTableStyleInfo, columnSizeDict);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.UpdateDescriptor(gridTableStyleInfo, columnSizeDict);
            }
        }
        /// <summary>
        /// Cette méthode assigne le sort à une table
        /// </summary>
        /// <param name="sortedColumns">Ensemble des columns triées</param>
        public void SetSortedColumn(SortColumnDescriptorCollection sortedColumns)
        {
            foreach (SortColumnDescriptor descriptor in sortedColumns)
            {
                descriptor.Comparer = new ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor.PSRecordComparer();
            }

            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetSortedColumn(sortedColumns);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetSortedColumn(sortedColumns);
            }
        }
        /// <summary>
        ///  Renvoie le colonne trié
        /// </summary>
        /// <returns>le sort de la table</returns>
        public SortColumnDescriptorCollection GetSortedColumn()
        {
            SortColumnDescriptorCollection sortColumnDesColl = null;
            if (m_bodyDescriptor != null)
            {
                sortColumnDesColl = m_bodyDescriptor.GetSortedColumn();
            }
            else if (m_headerDescriptor != null)
            {
                sortColumnDesColl = m_headerDescriptor.GetSortedColumn();
            }
            else
            {
                sortColumnDesColl = new SortColumnDescriptorCollection();
            }
            return sortColumnDesColl;
        }
        /// <summary>
        /// Assigne l'order au colonnes de grille
        /// </summary>
        /// <param name="columnOrder">Ensemble des columns triées</param>
        public void SetColumnsOrder(GridVisibleColumnDescriptorCollection columnOrder)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnsOrder(columnOrder);
                FreezeHeaderBarColumns();
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnsOrder(columnOrder);
            }
        }
        /// <summary>
        /// Renvoie l'order au colonnes de grille
        /// </summary>
        /// <returns>l'ensemble d'order</returns>
        public GridVisibleColumnDescriptorCollection GetColumnsOrder()
        {
            GridVisibleColumnDescriptorCollection gridVisibleColumnDescriptorCollection = null;
            if (m_bodyDescriptor != null)
            {
                gridVisibleColumnDescriptorCollection = m_bodyDescriptor.GetColumnsOrder();
            }
            else if (m_headerDescriptor != null)
            {
                gridVisibleColumnDescriptorCollection = m_headerDescriptor.GetColumnsOrder();
            }
            else
            {
                gridVisibleColumnDescriptorCollection = new GridVisibleColumnDescriptorCollection();
            }
            return gridVisibleColumnDescriptorCollection;
        }
        /// <summary>
        /// Assigne les filtres
        /// </summary>
        /// <param name="recordFilters">Ensemble des filtres</param>
        public void SetRecordFilters(RecordFilterDescriptorCollection recordFilters)
        {
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetRecordFilters(recordFilters);
            }
        }
        /// <summary>
        /// Renvoie les filtres
        /// </summary>
        ///  <returns>Ensemble des filtres</returns>
        public RecordFilterDescriptorCollection GetRecordFilters()
        {
            RecordFilterDescriptorCollection recordFilterDescriptorCollection = null;
            if (m_bodyDescriptor != null)
            {
                recordFilterDescriptorCollection = m_bodyDescriptor.GetRecordFilters();
            }
            else
            {
                recordFilterDescriptorCollection = new RecordFilterDescriptorCollection();
            }
            return recordFilterDescriptorCollection;
        }
        /// <summary>
        /// Assigne les filtres de lignes de niveau de noeud de l'arbre
        /// </summary>
        /// <param name="recordFilters">Ensemble des filtres</param>
        public void SetNodeRecordFilters(RecordFilterDescriptorCollection recordFilters)
        {
            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetNodeRecordFilters(recordFilters);
            }
        }
        /// <summary>
        /// Renvoie les filtres de lignes de niveau de noeud de l'arbre
        /// </summary>
        ///  <returns>Ensemble des filtres</returns>
        public RecordFilterDescriptorCollection GetNodeRecordFilters()
        {
            RecordFilterDescriptorCollection recordFilterDescriptorCollection = null;
            if (m_bodyDescriptor != null)
            {
                recordFilterDescriptorCollection = m_bodyDescriptor.GetNodeRecordFilters();
            }
            else
            {
                recordFilterDescriptorCollection = new RecordFilterDescriptorCollection();
            }
            return recordFilterDescriptorCollection;
        }

        /// <summary>
        /// Renvoie les tailles de colonnes
        /// </summary>
        /// <returns>Ensemble de colonnes avec leur taille</returns>
        public Dictionary<string, int> GetColumnSize()
        {
            Dictionary<string, int> columnSizeDict = null;
            if (m_bodyDescriptor != null)
            {
                columnSizeDict = m_bodyDescriptor.GetColumnSize();
            }
            else if (m_headerDescriptor != null)
            {
                columnSizeDict = m_headerDescriptor.GetColumnSize();
            }
            else
            {
                columnSizeDict = new Dictionary<string, int>();
            }
            return columnSizeDict;
        }

        /// <summary>
        /// Assigne les tailles de colonnes
        /// </summary>
        /// <param name="columnSizeDict">Ensemble de colonnes avec leur taille</param>
        public void SetColumnSize(Dictionary<string, int> columnSizeDict)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnSize(columnSizeDict);
                FreezeHeaderBarColumns();
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnSize(columnSizeDict);
            }
        }

        /// <summary>
        /// Appelle le TableControlResizingColumns handler
        /// </summary>
        private void m_gridHeaderBar_TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            TableControlResizingColumns(sender, e);
        }
        /// <summary>
        /// Appelle le TableControlQueryAllowDragColumn handler
        /// </summary>
        private void m_gridHeaderBar_TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            TableControlQueryAllowDragColumn(sender, e);
        }

        /// <summary>
        ///  Appelle le TableControlQueryAllowSortColumn handler
        /// </summary>
        private void m_gridHeaderBar_TableControlQueryAllowSortColumn(object sender, GridQueryAllowSortColumnEventArgs e)
        {
            TableControlQueryAllowSortColumn(e);
        }
        /// <summary>
        ///  Appelle le ValueChanged handler offsetHScrollBar de grille principal
        /// </summary>
        private void m_parentGrid_HScrollBar_ValueChanged(object sender, EventArgs e)
        {
            if (m_bHScrollBar_VisibleChanged_EventHandler_Added == false
            && m_parentGrid.TableControl.HScrollBar.InnerScrollBar != null)
            {
                m_parentGrid.TableControl.HScrollBar.InnerScrollBar.VisibleChanged += new EventHandler(m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged);
                m_bHScrollBar_VisibleChanged_EventHandler_Added = true;
            }
            RecalcHeaderBarHPos(m_parentGrid.TableControl.HScrollBar.Value);
        }

        private void m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            if (m_parentGrid.TableControl.HScrollBar.InnerScrollBar.Visible == false)
            {
                RecalcHeaderBarHPos(0);
                m_parentGrid.TableControl.HScrollBar.InnerScrollBar.VisibleChanged -= new EventHandler(m_parentGrid_HScrollBar_InnerScrollBar_VisibleChanged);
                m_bHScrollBar_VisibleChanged_EventHandler_Added = false;
            }

        }
        /// <summary>
        /// Appelle le Resize handler de grille principal
        /// </summary>
        private void m_parentGrid_Resize(object sender, EventArgs e)
        {
            if (m_parentGrid != null)
            {
                ResizeAllColumns(m_parentGrid.ClientSize.Width);
            }
        }

        /// <summary>
        /// Appelle le TableControlResizingColumns handler
        /// </summary>
        private void m_parentGrid_TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            TableControlResizingColumns(sender, e);
        }

        /// <summary>
        /// Appelle le TableControlQueryAllowDragColumn handler
        /// </summary>
        private void m_parentGrid_TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            TableControlQueryAllowDragColumn(sender, e);
        }

        /// <summary>
        /// Appelle le TableControlQueryAllowSortColumn handler
        /// </summary>
        private void m_parentGrid_TableControlQueryAllowSortColumn(object sender, GridQueryAllowSortColumnEventArgs e)
        {
            TableControlQueryAllowSortColumn(e);
        }

        /// <summary>
        /// Cette méthode nettoye la grille
        /// </summary>
        public void Release()
        {
            // We use custom FilterHeaderCellModel to render the FilterHeader cells
            if (m_parentGrid.TableModel.CellModels.ContainsKey("FilterColumnHeader"))
            {
                m_parentGrid.TableModel.CellModels["FilterColumnHeader"].Dispose();
            }
            m_parentGrid.TableModel.CellModels.Remove("FilterColumnHeader");
            RemoveParentGridEventHandlers();
            RemoveHeaderBarEventHandlers();
            RemoveHeaderBar();
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.Release();
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.Release();
            }
        }
        /// <summary>
        /// Cette méthode met à jour la valeur du ColumnHeaderRowHeight
        /// </summary>
        public void UpdateGridHeaderBarHeight()
        {
            if (m_gridHeaderBar != null && m_parentGrid != null)
            {
                // Get parentGrid ColumnHeaderRowHeight 
                int iColumnHeaderRowHeight = m_parentGrid.TableOptions.ColumnHeaderRowHeight;
                m_gridHeaderBar.TableOptions.ColumnHeaderRowHeight = iColumnHeaderRowHeight;
                // Hauter de grille set 1 plus grand que la cellule header set
                m_gridHeaderBar.Height = iColumnHeaderRowHeight + 1;
                // Barre de défilement verticale not visible
                m_gridHeaderBar.TableControl.VScrollBehavior = GridScrollbarMode.Disabled;
            }
        }
        /// <summary>
        /// Cette méthode affiche une barre d'entet de grille et initialiaser
        /// </summary>
        /// <param name="parentGrid">Grid qui contient la barre d'entet</param>
        /// <param name="gridSetting">La configuration de grille</param>
        private void CreateHeaderBar(GridGroupingControl parentGrid, GridSettingInfo gridSetting)
        {
            if (gridSetting.DisplayColumnHeader == true)
            {
                if (m_gridHeaderBar == null)
                {
                    m_gridHeaderBar = new GridGroupingControl();

                    m_gridHeaderBar.Top = parentGrid.Top;
                    m_gridHeaderBar.Left = parentGrid.Left;
                    m_gridHeaderBar.Width = parentGrid.Width;
                    if (gridSetting.ColumnHeaderHeight != null)
                    {
                        parentGrid.TableOptions.ColumnHeaderRowHeight = (int)gridSetting.ColumnHeaderHeight;
                    }
                    m_gridHeaderBar.Height = parentGrid.TableOptions.ColumnHeaderRowHeight + 1;
                    m_gridHeaderBar.GridVisualStyles = mGridTableStyleInfo.HeaderBarStyle;                    

                    m_gridHeaderBar.TableOptions.ShowRowHeader = false;
                    m_gridHeaderBar.TopLevelGroupOptions.ShowCaption = false;
                    m_gridHeaderBar.Appearance.AnyCell.Font = new GridFontInfo(gridSetting.DefaultFont);
                    m_gridHeaderBar.Appearance.AnyCell.TextColor = gridSetting.DefaultTextColor;
                    m_gridHeaderBar.BackColor = SystemColors.Control; 
                    m_gridHeaderBar.TableOptions.ColumnHeaderRowHeight = parentGrid.TableOptions.ColumnHeaderRowHeight;
                    m_gridHeaderBar.TableControl.HScrollBehavior = GridScrollbarMode.Disabled;
                    parentGrid.Controls.Add(m_gridHeaderBar);
                    parentGrid.Controls.SetChildIndex(m_gridHeaderBar, 0);

                    // We use custom FilterHeaderCellModel to render the FilterHeader cells
                    m_gridHeaderBar.TableModel.CellModels.Add("FilterColumnHeader",
                    new GridFilterHeaderCellModel(m_gridHeaderBar.TableModel, parentGrid, m_bodyDescriptor, gridSetting.FilterHeaderSetting));

                    // Assigner une table fictive au headerBar pour qu'il s'affiche
                    LeafDataTable leafDataTable = new LeafDataTable();
                    DataRow dataRow =
                        leafDataTable.AddRow(string.Empty, string.Empty, string.Empty);
                    RowCellDictionary gridRowCellsDictionary = new RowCellDictionary();
                    dataRow["ExtPSGridGrouping_RowDictionary"] = gridRowCellsDictionary;
                    m_gridHeaderBar.DataSource = leafDataTable.InnerTable;
                }
                m_headerDescriptor = new FlatGridDescriptor(m_gridHeaderBar.TableDescriptor, gridSetting, mGridTableStyleInfo);
            }
        }
        /// <summary>
        /// Cette methode supprime la barre d'entet
        /// </summary>
        private void RemoveHeaderBar()
        {
            if (m_gridHeaderBar != null)
            {
                m_parentGrid.Controls.Remove(m_gridHeaderBar);
                if (m_gridHeaderBar.TableModel.CellModels.ContainsKey("FilterColumnHeader"))
                {
                    m_gridHeaderBar.TableModel.CellModels["FilterColumnHeader"].Dispose();
                }
                m_gridHeaderBar.TableModel.CellModels.Remove("FilterColumnHeader");

                if (m_gridHeaderBar.IsHandleCreated)
                {
                    m_gridHeaderBar.Dispose();
                }
            }
        }
        /// <summary>
        /// Cette methode fixer la derniere colomne de barre d'entet en cas de horizontal scroll bar
        /// </summary>
        private void FreezeHeaderBarColumns()
        {
            if ((this.m_gridSetting != null)
                && (this.m_gridHeaderBar != null)
                && (this.m_gridSetting.GridMode == eGridMode.PRINT))
            {
                if (this.m_gridHeaderBar.TableDescriptor.VisibleColumns.Count > 0)
                {
                    // Set the last column as frozen
                    this.m_gridHeaderBar.TableDescriptor.FrozenColumn = this.m_gridHeaderBar.TableDescriptor.VisibleColumns[this.m_gridHeaderBar.TableDescriptor.VisibleColumns.Count-1].Name;
                }
                else
                {
                    this.m_gridHeaderBar.TableDescriptor.FrozenColumn = string.Empty;
                }
            }
        }
        /// <summary>
        /// Cette methode permet de reduire la largeur des colonnes
        /// </summary>
        /// <param name="sender">Grille d'intance</param>
        /// <param name="e">Arguments des evenements</param>
        private void TableControlResizingColumns(object sender, GridTableControlResizingColumnsEventArgs e)
        {
            if (e.Inner.Columns.IsCols)
            {
                bool bResize = true;
                bool bAlwaysVisible = true;
                int iDefaultColWidth = 0;
                string strColId = string.Empty;
                ColumnSettingsInfo columnSettingsInfo = null;
                try
                {
                    if (e.Inner.Columns.Left >= 1 && e.Inner.Columns.Left - 1 < e.TableControl.TableDescriptor.VisibleColumns.Count)
                    {
                        strColId = e.TableControl.TableDescriptor.VisibleColumns[e.Inner.Columns.Left - 1].Name;
                        columnSettingsInfo = m_gridSetting.ColumnSettingsInfo[strColId];
                        if (columnSettingsInfo != null)
                        {
                            bResize = columnSettingsInfo.IsResizeable;
                            bAlwaysVisible = columnSettingsInfo.AlwaysVisible;
                            iDefaultColWidth = columnSettingsInfo.DefaultColWidth;
                        }
                    }
                }
                catch
                {
                    bResize = false;
                }

                if (bResize == true)
                {
                    if (e.Inner.Reason == GridResizeCellsReason.DoubleClick)
                    {
                        if (bAlwaysVisible == true && e.Inner.Width == 0)
                        {
                            e.Inner.Cancel = true;
                        }
                        else
                        {
                            ResizeColumn(strColId, e.Inner.Width);
                        }
                    }
                    else if (e.Inner.Reason == GridResizeCellsReason.MouseUp && iDefaultColWidth > 0)
                    {
                        ResizeColumn(strColId, iDefaultColWidth);
                        e.Inner.Cancel = true;
                    }
                }
                else
                {
                    e.Inner.Cancel = true;
                }
            }
            else
            {
                e.Inner.Cancel = true;
            }
        }
        /// <summary>
        /// Cette methode permet le drag d'une colomne d'une grille et trier la colomne
        /// </summary>
        /// <param name="sender">Grille d'intance</param>
        /// <param name="e">Arguments des evenements</param>
        private void TableControlQueryAllowDragColumn(object sender, GridQueryAllowDragColumnEventArgs e)
        {
            bool bAllow = true;
            string frozenColumnId = e.TableControl.TableDescriptor.FrozenColumn;
            int triedColumnCount = e.TableControl.TableDescriptor.VisibleColumns.Count - 1;
            ColumnSettingsInfo columnSettingsInfo = m_gridSetting.ColumnSettingsInfo[e.Column];
            string visibleColumnId = string.Empty;
            int colIndex_InsertBefore = 0;
            int colIndex_Col = 0;
            try
            {
                visibleColumnId = e.TableControl.TableDescriptor.VisibleColumns[triedColumnCount].Name;
                colIndex_InsertBefore = e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.InsertBeforeColumn);
                colIndex_Col = e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.Column);
            }
            catch
            {
                bAllow = false;
            }
            if (columnSettingsInfo != null)
            {
                bAllow = columnSettingsInfo.IsMoveable;
            }
            // Frozen column cannot be move
            if (string.IsNullOrEmpty(frozenColumnId) == false && frozenColumnId != visibleColumnId
            && e.InsertBeforeColumn != null
            && e.TableControl.TableDescriptor.VisibleColumns.IndexOf(e.InsertBeforeColumn) <= e.TableControl.TableDescriptor.VisibleColumns.IndexOf(frozenColumnId))
            {
                bAllow = false;
            }
            // A column cannot be moved across a non movable column
            if (colIndex_Col >= 0 && colIndex_InsertBefore >= 0)
            {
                int iIncrementValue = 1;
                bool bIncrementOrDecrement = false;
                if (colIndex_Col > colIndex_InsertBefore) // move from right to left
                {
                    iIncrementValue = -iIncrementValue;
                    bIncrementOrDecrement = true;
                }

                for (int i = colIndex_Col; (bIncrementOrDecrement ? i >= colIndex_InsertBefore : i < colIndex_InsertBefore); i = i + iIncrementValue)
                {
                    try
                    {
                        string columnId = e.TableControl.TableDescriptor.VisibleColumns[i].Name;
                        ColumnSettingsInfo curColumnSettingsInfo = m_gridSetting.ColumnSettingsInfo[columnId];
                        // Not permit to put after a non movable column
                        if (curColumnSettingsInfo != null && curColumnSettingsInfo.IsMoveable == false)
                        {
                            bAllow = false;
                            break;
                        }
                    }
                    catch
                    {
                        bAllow = false;
                        break;
                    }
                }
            }

            if (e.Reason == GridQueryAllowDragColumnReason.MouseUp)
            {
                GridVisibleColumnDescriptorCollection columnOrder = new GridVisibleColumnDescriptorCollection();
                if (bAllow == true)
                {
                    // Set columns's new postion
                    columnOrder.InitializeFrom(e.TableControl.TableDescriptor.VisibleColumns);
                    columnOrder.Remove(e.Column);
                    int iInsertIndex = columnOrder.IndexOf(e.InsertBeforeColumn);
                    columnOrder.Insert(iInsertIndex >= 0 ? iInsertIndex : columnOrder.Count, e.Column);
                    SetColumnsOrder(columnOrder);
                }
                else
                {
                    e.AllowDrag = false;
                }
            }
            else if (e.Reason == GridQueryAllowDragColumnReason.MouseDown || e.Reason == GridQueryAllowDragColumnReason.HitTest)
            {
                if (bAllow == true)
                {
                    // Allow to initiate drag
                    e.AllowDrag = true;
                    e.Handled = true;
                }
                else
                {
                    e.AllowDrag = false;
                }
            }
        }

        /// <summary>
        /// Cette methode permet le trie d'une colomne d'une grille
        /// </summary>
        /// <param name="e">Arguments des evenements</param>
        private void TableControlQueryAllowSortColumn(GridQueryAllowSortColumnEventArgs e)
        {
            SortColumnDescriptor existingSortColumnDescriptor = ((Syncfusion.Grouping.TableDescriptor)(e.TableControl.TableDescriptor)).SortedColumns[e.Column.Name];
            SortColumnDescriptorCollection sortedColumns = new SortColumnDescriptorCollection();
            // Ctrl used for multi-sort
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                sortedColumns.InitializeFrom(((Syncfusion.Grouping.TableDescriptor)(e.TableControl.TableDescriptor)).SortedColumns);
            }
            else if (existingSortColumnDescriptor != null)
            {
                sortedColumns.Add(existingSortColumnDescriptor.Clone());
            }
            e.AllowSort = true;
            // Apply our own sorting
            ColumnSettingsInfo columnSettingsInfo = m_gridSetting.ColumnSettingsInfo[e.Column.Name];
            if (columnSettingsInfo == null)
            {
                e.AllowSort = false;
            }
            else
            {
                e.AllowSort = columnSettingsInfo.AllowSort;
            }

            if (e.AllowSort)
            {

                if (existingSortColumnDescriptor == null)
                {
                    sortedColumns.Add(e.Column.Name, ListSortDirection.Ascending);
                    sortedColumns[e.Column.Name].Comparer = new ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor.PSRecordComparer();
                    e.AllowSort = false;
                }
                else if (existingSortColumnDescriptor.SortDirection == ListSortDirection.Ascending)
                {
                    sortedColumns[e.Column.Name].SortDirection = ListSortDirection.Descending;
                    sortedColumns[e.Column.Name].Comparer = new ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor.PSRecordComparer();
                    e.AllowSort = false;
                }
                else if (existingSortColumnDescriptor.SortDirection == ListSortDirection.Descending)
                {
                    sortedColumns.Remove(e.Column.Name);
                    ((Syncfusion.Grouping.TableDescriptor)(e.TableControl.TableDescriptor)).SortedColumns.Remove(existingSortColumnDescriptor);
                    e.AllowSort = false;
                }

            }
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetSortedColumn(sortedColumns);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetSortedColumn(sortedColumns);
            }
        }
        /// <summary>
        /// Cette méthode applique le scroll de horizontal de item principal et le header du grid
        /// Retoune la barre d'entet pour simulation de freezeheadercolumn
        /// </summary>
        /// <param name="horizontalPos">Position de la barre de defilement</param>
        private void RecalcHeaderBarHPos(int horizontalPos)
        {
            if (m_parentGrid != null && m_gridHeaderBar != null)
            {
                Rectangle bounds = m_gridHeaderBar.Bounds;
                int iHOffset = (m_parentGrid.Size.Width - m_parentGrid.ClientSize.Width) / 2;
                bounds.X = -horizontalPos - iHOffset;
                bounds.Width = m_parentGrid.Size.Width - m_defaultVScrollBarWidth + horizontalPos;
                m_gridHeaderBar.Bounds = bounds;
            }
        }
        /// <summary>
        /// Cette méthode ajoute les evenements de vie des coulumns
        /// </summary>
        private void AddHeaderBarEventHandlers()
        {
            if (m_gridHeaderBar != null)
            {
                m_gridHeaderBar.TableControlQueryAllowSortColumn += new GridQueryAllowSortColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowSortColumn);
                m_gridHeaderBar.TableControlResizingColumns += new GridTableControlResizingColumnsEventHandler(m_gridHeaderBar_TableControlResizingColumns);
                m_gridHeaderBar.TableControlQueryAllowDragColumn += new GridQueryAllowDragColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowDragColumn);
            }
        }
        /// <summary>
        /// Cette méthode enleve les evenements de vie des coulumns
        /// </summary>
        private void RemoveHeaderBarEventHandlers()
        {
            if (m_gridHeaderBar != null)
            {
                m_gridHeaderBar.TableControlQueryAllowSortColumn -= new GridQueryAllowSortColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowSortColumn);
                m_gridHeaderBar.TableControlResizingColumns -= new GridTableControlResizingColumnsEventHandler(m_gridHeaderBar_TableControlResizingColumns);
                m_gridHeaderBar.TableControlQueryAllowDragColumn -= new GridQueryAllowDragColumnEventHandler(m_gridHeaderBar_TableControlQueryAllowDragColumn);
            }
        }
        /// <summary>
        /// Cette méthode ajoute les evenements de main grid
        /// </summary>
        private void AddParentGridEventHandlers()
        {
            if (m_parentGrid != null)
            {
                m_parentGrid.TableControlQueryAllowSortColumn += new GridQueryAllowSortColumnEventHandler(m_parentGrid_TableControlQueryAllowSortColumn);
                m_parentGrid.TableControlResizingColumns += new GridTableControlResizingColumnsEventHandler(m_parentGrid_TableControlResizingColumns);
                m_parentGrid.TableControlQueryAllowDragColumn += new GridQueryAllowDragColumnEventHandler(m_parentGrid_TableControlQueryAllowDragColumn);
                m_parentGrid.TableControl.HScrollBar.ValueChanged += new EventHandler(m_parentGrid_HScrollBar_ValueChanged);
                m_parentGrid.Resize += new EventHandler(m_parentGrid_Resize);
            }
        }

        /// <summary>
        /// Cette méthode enleve les evenements de main grid
        /// </summary>
        private void RemoveParentGridEventHandlers()
        {
            if (m_parentGrid != null)
            {
                m_parentGrid.TableControlQueryAllowSortColumn -= new GridQueryAllowSortColumnEventHandler(m_parentGrid_TableControlQueryAllowSortColumn);
                m_parentGrid.TableControlResizingColumns -= new GridTableControlResizingColumnsEventHandler(m_parentGrid_TableControlResizingColumns);
                m_parentGrid.TableControlQueryAllowDragColumn -= new GridQueryAllowDragColumnEventHandler(m_parentGrid_TableControlQueryAllowDragColumn);
                m_parentGrid.TableControl.HScrollBar.ValueChanged -= new EventHandler(m_parentGrid_HScrollBar_ValueChanged);
                m_parentGrid.Resize -= new EventHandler(m_parentGrid_Resize);
            }
        }
        /// <summary>
        /// Cette methode set la valeur de la column
        /// </summary>
        /// <param name="columnId">Id de la grille</param>
        /// <param name="columnHeader">Entete de la column</param>
        public void SetColumnHeader(string columnId, string columnHeader)
        {
            if (m_headerDescriptor != null)
            {
                m_headerDescriptor.SetColumnHeader(columnId, columnHeader);
            }

            if (m_bodyDescriptor != null)
            {
                m_bodyDescriptor.SetColumnHeader(columnId, columnHeader);
            }            
        }
    }
}
