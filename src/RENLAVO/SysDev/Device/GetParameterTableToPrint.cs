/*
 * Builds an XML description of a parameter table for printing, from a parameter model and a grid
 * setting loaded from a configuration model. DoExecute unpacks its arguments into instance fields:
 * the title, the online flag, the table setting, the filter settings and the element to print.
 * GetXmlDataTable then writes the root, the FDT variable mappings and the column headers, and
 * hands the rows to the flat writer or the tree writer, chosen by the grid mode. Both writers
 * gather parameters through GetChildDataElements and pass them to WriteParameters, which sorts
 * them, drops the rows that filters or hide-row settings exclude, and writes one cell per visible
 * column. The writer methods read the fields DoExecute sets, so they only make sense after it has
 * run; with too few arguments or no matching element, a fixed empty table is returned instead.
 */
#region USING DIRECTIVES

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using ArchitectureLayer.Services;
using ExtGUILibrary.Common;
using GUILibraryInterfaces.DataObjects.ExtPSGridGrouplingModel;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridDescriptor;
using ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.GridSetting;
using GUIManager;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;
using StyleDefinitionSetting = CommonFmkBusinessLib.ExtPSGridGrouping.Model.Style.StyleDefinitionSetting;
using eStyleType = GUILibraryInterfaces.DataObjects.Common.eStyleType;

#endregion

namespace RENLAVO.SysDev.Device
{
	public abstract partial class GetParameterTableToPrint : SynchronousService
	{
		/// <summary>
		/// Orders column settings by ascending SortOrder, so a column with SortOrder 1 is compared
		/// before one with SortOrder 2.
		/// </summary>
		private class IColumnSettingComparer : Comparer<ColumnSetting>
		{
			public override int Compare(ColumnSetting x, ColumnSetting y)
			{
				return x.SortOrder.CompareTo(y.SortOrder);
			}
		}

		/// <summary>
		/// Multi-column comparer: it walks the shown, sorted columns in SortOrder order and returns
		/// the first non-zero comparison, with the sign flipped for descending columns; later
		/// columns only break ties.
		/// </summary>
		protected class IParameterComparer : Comparer<IParameter>
		{
			/// <summary>
			/// When this is null, every pair of distinct parameters compares equal, so sorting does
			/// not follow any column.
			/// </summary>
			private PSGridSetting m_tableSetting;
			/// <summary>
			/// Optional; when null, display texts come from AsDisplayedValue alone.
			/// </summary>
			private ServicesManagerExecuteInternalService m_executeInternalService;

			public IParameterComparer(PSGridSetting tableSetting, ServicesManagerExecuteInternalService executeInternalService)
			{
				m_tableSetting = tableSetting;
				m_executeInternalService = executeInternalService;
			}

			/// <summary>
			/// Compares two <paramref name="y">Parameter</paramref> objects and returns a value indicating whether one is less than, equal to, or
			/// greater than the other.
			/// </summary>
			/// <param name="x">First <paramref name="x">Parameter</paramref></param>
			/// <param name="y">Second <paramref name="x">Parameter</paramref></param>
			/// <returns>A signed integer that indicates the relative values of <space name="x" />
			/// and <space name="y" />, as shown in the following table.
			/// <list type="table">
			/// <listheader>
			/// <term>Value</term>
			/// <description>Meaning</description>
			/// </listheader>
			/// <item>
			/// <term>Less than zero</term>
			/// <description><space name="x" /> is less than <space name="y" />.</description>
			/// </item>
			/// <item>
			/// <term>Zero</term>
			/// <description><space name="x" /> equals <space name="y" />.</description>
			/// </item>
			/// <item>
			/// <term>Greater than zero</term>
			/// <description><space name="x" /> is greater than <space name="y" />.</description>
			/// </item>
			/// </list>
			/// </returns>
			public override int Compare(IParameter x, IParameter y)
			{
				int result = 0;

				PSRecordComparer recordComparer = new PSRecordComparer();

				List<ColumnSetting> visibleColumnsSortOrder = new List<ColumnSetting>();

				// Reference equality short-cut: a parameter compared with itself is a tie without
				// reading any attribute.
				if (x == y)
				{
					result = 0;
				}
				else if (m_tableSetting != null)
				{
					// Only columns that are shown and have a positive SortOrder take part; a
					// SortOrder of zero or less leaves the column out of sorting.
					foreach (ColumnSetting colSetting in m_tableSetting.ColumnSettings)
					{
						if (!colSetting.Hidden && colSetting.SortOrder > 0)
						{
							visibleColumnsSortOrder.Add(colSetting);
						}
					}
			
					visibleColumnsSortOrder.Sort(new IColumnSettingComparer());

					foreach (ColumnSetting colSetting in visibleColumnsSortOrder)
					{
						bool pssCheck = false;
						IAttribute attributeX = x.GetAttribute(colSetting.EditParamAttribName);
						IAttribute attributeY = y.GetAttribute(colSetting.EditParamAttribName);

						// check if the parameter has a pss element

						if (!String.IsNullOrEmpty(colSetting.StyleElementName) && 
							colSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.Edit && 
							colSetting.StyleType == eStyleType.BitmapWithVariable &&
							colSetting.StyleElementType == eElementType.DynamicProperty)
						{
							// For an edit column whose bitmap is chosen by a dynamic property,
							// rows are ordered by that property instead of the edited value; the
							// swap happens only when both parameters have the property, otherwise
							// the edit attributes themselves are compared.
							IAttribute pssX = attributeX != null ? ((IExtendedAttribute)attributeX).GetProperty(colSetting.StyleElementName) : null;
							IAttribute pssY = attributeY != null ? ((IExtendedAttribute)attributeY).GetProperty(colSetting.StyleElementName) : null;

							if (pssX != null && pssY != null)
							{
								attributeX = pssX;							
								attributeY = pssY;
							}

							// Set even when the swap did not happen, so such columns always
							// compare plain AsDisplayedValue texts rather than asking the
							// display-value service.
							pssCheck = true;
						}

						// +1 for ascending, -1 for descending; every non-zero result below is
						// multiplied by it.
						int sortFactor = 1;

						if (colSetting.SortDirection == global::System.ComponentModel.ListSortDirection.Descending)
						{
							sortFactor = -sortFactor;
						}

						// Both missing is a tie that moves on to the next column. One missing ends
						// the comparison: the parameter without the attribute goes first when
						// ascending and last when descending, e.g. x missing on a descending
						// column gives -1 * -1 = 1, so x sorts after y.
						if (attributeX == null && attributeY == null)
						{
							result = 0;
						}
						else if (attributeX == null)
						{
							result = -1 * sortFactor;
							break;
						}
						else if (attributeY == null)
						{
							result = sortFactor;
							break;
						}
						else
						{
							string textValueX = attributeX.AsDisplayedValue();
							string textValueY = attributeY.AsDisplayedValue();
							if (!pssCheck)
							{
								textValueX = GetDisplayModeValueOfAttribute(attributeX);
								textValueY = GetDisplayModeValueOfAttribute(attributeY);
							}

							// A zero result falls through to the next sorted column; a non-zero
							// one is scaled by sortFactor and stops the loop.
							result = recordComparer.Compare(textValueX, textValueY);
							if (result != 0)
							{
								result *= sortFactor;
								break;
							}
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Asks "ParametersManagerServices" for the System_GetDisplayValue text of the
			/// attribute; an exception, a null result or an empty result keeps the AsDisplayedValue
			/// text.
			/// </summary>
			public string GetDisplayModeValueOfAttribute(IAttribute attribute)
			{
				String displayedValue = attribute.AsDisplayedValue();

				if (m_executeInternalService != null)
				{
					Object[] result = null;

					try
					{
						result = m_executeInternalService(
							"ParametersManagerServices",
							new Object[] { PMServicesType.System_GetDisplayValue, attribute });
					}
					catch
					{
						result = null;
					}

					if (result != null && result.Length > 0)
					{
						displayedValue = (string)result[0];
					}
				}

				return displayedValue;
			}
		}

		#region CONSTANTS

		/// <summary>
		/// Id this service registers under, passed to the base constructor.
		/// </summary>
		private const String SERVICE_ID = "DeviceGetParameterTableToPrint";

		/// <summary>
		/// Output shape: ParameterTable holds FdtDocumentVariables (FdtMapping entries),
		/// TableHeader (ColumnHeader entries), then Parameter rows of Attribute cells, optionally
		/// wrapped in NestedTable group rows.
		/// </summary>
		protected const String _XMLELEMENT_PARAMTABLE = "ParameterTable";
		protected const String _XMLELEMENT_FDTDOCVAR = "FdtDocumentVariables";
		protected const String _XMLELEMENT_FDTMAPPING = "FdtMapping";
		protected const String _XMLELEMENT_TABLEHEADER = "TableHeader";
		protected const String _XMLELEMENT_COLUMNHEADER = "ColumnHeader";
		protected const String _XMLELEMENT_NESTEDTABLE = "NestedTable";
		protected const String _XMLELEMENT_PARAMETER = "Parameter";
		protected const String _XMLELEMENT_ATTRIBUTE = "Attribute";

		protected const String _XMLELEMENTATTRIB_ID = "id";
		protected const String _XMLELEMENTATTRIB_LABEL = "label";
		protected const String _XMLELEMENTATTRIB_FDTID = "fdtId";
		protected const String _XMLELEMENTATTRIB_COLID = "colId";
		protected const String _XMLELEMENTATTRIB_VALUE = "value";
		protected const String _XMLELEMENTATTRIB_ALIGN = "align";
		protected const String _XMLELEMENTATTRIB_BMPPATH = "bitmapPath";
		protected const String _XMLELEMENTATTRIB_PREFIX = "prefix";
		protected const String _XMLELEMENTATTRIB_COLSPAN = "colspan";
		protected const String _XMLELEMENTATTRIB_BGCOLOR = "bgcolor";

		/// <summary>
		/// fdtId values written in FdtMapping elements, keyed by eFdtDocVariable in
		/// GetXmlDataTable.
		/// </summary>
		protected const String _XMLELEMENTATTRIB_FDTNAME = "name";
		protected const String _XMLELEMENTATTRIB_FDTDESC = "descriptor";
		protected const String _XMLELEMENTATTRIB_FDTDISP = "display";
		protected const String _XMLELEMENTATTRIB_FDTUNIT = "Unit";
		protected const String _XMLELEMENTATTRIB_FDTMIN = "LowerRange";
		protected const String _XMLELEMENTATTRIB_FDTMAX = "UpperRange";
		protected const String _XMLELEMENTATTRIB_FDTSTATUS = "statusFlag";

		/// <summary>
		/// Cell alignments returned by GetColumnAlignment.
		/// </summary>
		protected const String _ALIGN_LEFT = "left";
		protected const String _ALIGN_CENTER = "center";
		protected const String _ALIGN_RIGHT = "right";
		#endregion

		#region FIELDS

		private readonly DeviceBrick m_deviceBrick;

		/// <summary>
		/// Set from arguments[1] in DoExecute; true selects the orange theme and false the blue
		/// one.
		/// </summary>
		protected Boolean m_isDeviceOnLine = false;
		/// <summary>
		/// Rebuilt on each DoExecute from the global configuration model; every writer method reads
		/// it.
		/// </summary>
		protected PSGridSetting m_tableSetting = null;
		/// <summary>
		/// Maps a column id to the displayed value its status attribute must have for a row to be
		/// printed. Being named here also makes a hidden column take part in row filtering.
		/// </summary>
		private Dictionary<String, String> m_filterSettings = null;

		#endregion

		#region PROPERTIES

		/// <summary>
		/// Group or configuration found by id in the parameter model; it is the root whose content
		/// is printed.
		/// </summary>
		protected IElement m_elementToPrint = null;
		/// <summary>
		/// Written as the label of the root ParameterTable element.
		/// </summary>
		protected String m_title = String.Empty;


		#endregion

		/// <summary>
		/// Same shape as kernel.ServicesManager.ExecuteInternalService, letting the comparer call
		/// the display-value service without holding the kernel.
		/// </summary>
		public delegate Object[] ServicesManagerExecuteInternalService(String serviceId, params Object[] arguments);

		/// <summary>Sorts the printed parameters as the columns of the table setting are sorted.</summary>
		protected virtual Comparer<IParameter> ParameterComparer
		{
			// A new comparer on each read, bound to the current table setting. An override that
			// returns null leaves parameters in model order, because WriteParameters sorts only
			// with a non-null comparer.
			get { return new IParameterComparer(m_tableSetting, kernel.ServicesManager.ExecuteInternalService); }
		}
		#region CONSTRUCTORS

		protected GetParameterTableToPrint(DeviceBrick serviceOwner)
			: base(SERVICE_ID, serviceOwner)
		{
			m_deviceBrick = serviceOwner;
		}

		#endregion

		#region METHODS

		/// <summary>
		/// A null element never hides. A BooleanAttribute is compared with the parsed hide value
		/// (Boolean.TryParse accepts "true" or "false" in any case), e.g. "True" with a true
		/// attribute hides, while an unparseable value never hides. Other attributes must match
		/// AsString exactly.
		/// </summary>
		private bool IsHidden(IAttribute hideRowElement, String hideRowValue)
		{
			Boolean hidden = false;
			if (hideRowElement != null)
			{
				if (hideRowElement is BooleanAttribute)
				{
					bool result = false;
					if (Boolean.TryParse(hideRowValue, out result))
					{
						hidden = ((BooleanAttribute)hideRowElement).Value == result;
					}
				}
				else
				{
					hidden = hideRowElement.AsString() == hideRowValue;
				}
			}
			return hidden;
		}

		/// <summary>
		/// Sorts the list in place, then writes one Parameter element per row that survives
		/// filtering. Callers pass freshly built lists, so the model's own lists are not reordered.
		/// </summary>
		private void WriteParameters(XmlTextWriter xmlWriter, List<IParameter> paramList)
		{
			Comparer<IParameter> comparer = ParameterComparer;

			if (comparer != null)
			{
				paramList.Sort(comparer);
			}

			foreach (IParameter param in paramList)
			{
				ICustomParameter customParameter = param as ICustomParameter;

				Boolean hidden = false;

				// First pass decides visibility: any of three tests hides the row and ends the
				// pass. Hidden columns are skipped unless the filter settings name them.
				foreach (var colSetting in m_tableSetting.ColumnSettings)
				{
					if (colSetting.Hidden && !m_filterSettings.ContainsKey(colSetting.Id))
						continue;

					IAttribute hideRowAttrib = null;
					IExtendedAttribute extendedEditAttrib = null;

					String displayModeValue = String.Empty;

					extendedEditAttrib = param.GetAttribute(colSetting.EditParamAttribName);

					// Text for the FilterValue test: the display attribute's displayed value, else
					// the custom parameter's value; an empty text turns that test off.
					IExtendedAttribute extendedDisplayAttrib = param.GetAttribute(colSetting.DisplayParamAttribName);
					if (extendedDisplayAttrib != null)
					{
						displayModeValue = extendedDisplayAttrib.AsDisplayedValue();
					}
					else
					{
						if (customParameter != null)
						{
							displayModeValue = customParameter.GetAttributeValue(colSetting.DisplayParamAttribName);
						}
					}

					// The status attribute is a dynamic property of the edit attribute or a static
					// attribute of the parameter, per StyleElementType. The row is hidden when its
					// displayed value differs from the filter entry; a missing status attribute
					// keeps the row.
					if (m_filterSettings.ContainsKey(colSetting.Id))
					{
						IAttribute statusAttrib = null;
						if (colSetting.StyleElementType == eElementType.DynamicProperty)
						{
							if (extendedEditAttrib != null)
							{
								statusAttrib = extendedEditAttrib.GetProperty(colSetting.StyleElementName);
							}
						}
						else if (colSetting.StyleElementType == eElementType.StaticProperty)
						{
							statusAttrib = param.GetAttribute(colSetting.StyleElementName);
						}

						if (statusAttrib != null && !statusAttrib.AsDisplayedValue().Equals(m_filterSettings[colSetting.Id]))
						{
							hidden = true;
							break;
						}
					}

					// Applies only when both texts are non-empty, e.g. FilterValue "Active" with
					// displayed "Inactive" hides the row, while an empty display text never hides
					// it.
					if (!String.IsNullOrEmpty(colSetting.FilterValue) && !String.IsNullOrEmpty(displayModeValue) && colSetting.FilterValue != displayModeValue)
					{
						hidden = true;
						break;
					}

					// The hide-row element is found the same way as the status attribute, and
					// IsHidden decides.
					if (colSetting.HideRowElementType == eElementType.DynamicProperty)
					{
						if (extendedEditAttrib != null)
						{
							hideRowAttrib = extendedEditAttrib.GetProperty(colSetting.HideRowElementName);
						}
					}
					else if (colSetting.HideRowElementType == eElementType.StaticProperty)
					{
						hideRowAttrib = param.GetAttribute(colSetting.HideRowElementName);
					}

					if (IsHidden(hideRowAttrib, colSetting.HideRowElementValue))
					{
						hidden = true;
						break;
					}
				}

				if (!hidden)
				{
					xmlWriter.WriteStartElement(_XMLELEMENT_PARAMETER);
					xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, param.Id);
					// Second pass writes cells only for non-hidden columns, in column-setting
					// order, the same order and filter as the TableHeader, so cells line up with
					// headers.
					foreach (var colSetting in m_tableSetting.ColumnSettings)
					{
						if (colSetting.Hidden)
							continue;

						// The display attribute wins over the edit attribute; the custom
						// parameter's value is used only when neither exists.
						IExtendedAttribute extendedAttribute = param.GetAttribute(colSetting.DisplayParamAttribName) ?? param.GetAttribute(colSetting.EditParamAttribName);
						String customAttributeValue = String.Empty;
						if (extendedAttribute == null && customParameter != null)
						{
							customAttributeValue = customParameter.GetAttributeValue(colSetting.DisplayParamAttribName);
						}
						xmlWriter.WriteStartElement(_XMLELEMENT_ATTRIBUTE);
						xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLID, colSetting.Id);

						// With no attribute and no custom value, the first column still gets the
						// parameter id as its value so the row stays labelled; other columns get a
						// cell with no value.
						if (extendedAttribute == null && String.IsNullOrEmpty(customAttributeValue))
						{
							if (colSetting == m_tableSetting.ColumnSettings[0])
							{
								xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, param.Id);
							}
						}
						else
						{
							if (extendedAttribute != null)
							{
								StyleDefinitionSetting styleSetting = null;
								IAttribute styleElement = null;
								// For bitmap or background-colour columns, the style element's
								// string is matched exactly against the
								// ElementValueStyleDictionary keys; no match leaves styleSetting
								// null and falls to the later branches.
								if (colSetting.StyleType == eStyleType.BitmapWithVariable)
								{
									if (colSetting.StyleElementType == eElementType.DynamicProperty)
									{
										styleElement = extendedAttribute.GetProperty(colSetting.StyleElementName);
									}
									else if (colSetting.StyleElementType == eElementType.StaticProperty)
									{
										styleElement = param.GetAttribute(colSetting.StyleElementName);
									}
									if (styleElement != null)
									{
										String styleElementAsString = styleElement.AsString();
										foreach (String key in colSetting.ElementValueStyleDictionary.Keys)
										{
											if (key == styleElementAsString)
											{
												styleSetting = colSetting.ElementValueStyleDictionary[key];
												break;
											}
										}
									}
								}
								else if (colSetting.StyleType == eStyleType.BackgroundColor)
								{
									if (colSetting.StyleElementType == eElementType.DynamicProperty)
									{
										styleElement = extendedAttribute.GetProperty(colSetting.StyleElementName);
									}
									else if (colSetting.StyleElementType == eElementType.StaticProperty)
									{
										styleElement = param.GetAttribute(colSetting.StyleElementName);
									}
									if (styleElement != null)
									{
										String styleElementAsString = styleElement.AsString();
										foreach (String key in colSetting.ElementValueStyleDictionary.Keys)
										{
											if (key == styleElementAsString)
											{
												styleSetting = colSetting.ElementValueStyleDictionary[key];
												break;
											}
										}
									}
								}

								// A matched bitmap style writes the bitmap path as an absolute
								// URI, and the style element's string, not the parameter value, as
								// the cell value.
								if (colSetting.StyleType == eStyleType.BitmapWithVariable && styleSetting != null)
								{
									String bitmapFullPath = kernel.GetFullAbsoluteBitmapsPath(styleSetting.BitmapPath);
									bitmapFullPath = new Uri(bitmapFullPath).AbsoluteUri;
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BMPPATH, bitmapFullPath);
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, styleElement.AsString());
								}
								else if (colSetting.StyleType == eStyleType.BackgroundColor || colSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.Display)
								{
									String value = extendedAttribute.AsDisplayedValue();
									if (kernel.ServicesManager.SynchronousServiceRegistered("ParametersManagerServices"))
									{
										if (extendedAttribute != null)
										{
											Object[] result = null;

											try
											{
												result = kernel.ServicesManager.ExecuteInternalService(
													"ParametersManagerServices",
													new Object[] { PMServicesType.System_GetDisplayValue, extendedAttribute });
											}
											catch
											{
												result = null;
											}

											if (result != null && result.Length > 0)
											{
												value = (string)result[0];
											}
										}
									}
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, value);

									// bgcolor is written only when a style matched and its
									// BackColor is not empty.
									if (styleSetting != null && colSetting.StyleType == eStyleType.BackgroundColor)
									{
										if (!styleSetting.BackColor.IsEmpty)
										{
											xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BGCOLOR, ColorToHtml(styleSetting.BackColor));
										}
									}
								}
								else
								{
									// Edit columns without a matching bitmap style print an empty
									// value.
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, String.Empty);
								}
							}
							else
							{
								// Custom-parameter branch: same rules as above, but only
								// static-property style elements can be read, since there is no
								// extended attribute to read a dynamic property from; the cell
								// text is the custom value.
								StyleDefinitionSetting styleSetting = null;
								IAttribute styleElement = null;
								if (colSetting.StyleType == eStyleType.BitmapWithVariable)
								{
									if (colSetting.StyleElementType == eElementType.StaticProperty)
									{
										styleElement = param.GetAttribute(colSetting.StyleElementName);
									}
									if (styleElement != null)
									{
										String styleElementAsString = styleElement.AsString();
										foreach (String key in colSetting.ElementValueStyleDictionary.Keys)
										{
											if (key == styleElementAsString)
											{
												styleSetting = colSetting.ElementValueStyleDictionary[key];
												break;
											}
										}
									}
								}
								else if (colSetting.StyleType == eStyleType.BackgroundColor)
								{
									if (colSetting.StyleElementType == eElementType.StaticProperty)
									{
										styleElement = param.GetAttribute(colSetting.StyleElementName);
									}
									if (styleElement != null)
									{
										String styleElementAsString = styleElement.AsString();
										foreach (String key in colSetting.ElementValueStyleDictionary.Keys)
										{
											if (key == styleElementAsString)
											{
												styleSetting = colSetting.ElementValueStyleDictionary[key];
												break;
											}
										}
									}
								}

								if (colSetting.StyleType == eStyleType.BitmapWithVariable && styleSetting != null)
								{
									String bitmapFullPath = kernel.GetFullAbsoluteBitmapsPath(styleSetting.BitmapPath);
									bitmapFullPath = new Uri(bitmapFullPath).AbsoluteUri;
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BMPPATH, bitmapFullPath);
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, styleElement.AsString());
								}
								else if (colSetting.StyleType == eStyleType.BackgroundColor || colSetting.ColumnDisplayType == ColumnSetting.eColumnDisplayType.Display)
								{
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, customAttributeValue);

									if (styleSetting != null && colSetting.StyleType == eStyleType.BackgroundColor)
									{
										if (!styleSetting.BackColor.IsEmpty)
										{
											xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BGCOLOR, ColorToHtml(styleSetting.BackColor));
										}
									}
								}
								else
								{
									xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_VALUE, String.Empty);
								}
							}
						}
						// Every cell gets an alignment, including cells without a value.
						xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ALIGN, GetColumnAlignment(colSetting.Id));
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
				}
			}
		}

		private String ColorToHtml(Color color)
		{
			// Two uppercase hex digits per channel, alpha dropped, e.g. R=255, G=128, B=0 gives
			// "#FF8000".
			return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
		}

		/// <summary>
		/// Returns the label for a node and outputs its children. A group's label is its
		/// "GroupName" displayed value, else its Id. A configuration's label is its Id, or null
		/// when HideNodeWithNoChild is on and it has neither sub-configurations nor parameters, in
		/// which case it returns no children. Other element kinds yield the Id, an empty child list
		/// and null parameters.
		/// </summary>
		private String GetChildDataElements(IElement dataSet, out IList<IElement> subDataSets, out IList<IParameter> subParams)
		{
			String elementDisplayedLabel = dataSet.Id;
			subDataSets = new List<IElement>();
			subParams = null;

			if (dataSet is IGroup)
			{
				IExtendedAttribute groupIdentificationAttrib = ((IGroup)dataSet).GetAttribute("GroupName");
				IList<IGroup> existingSubGroups = ((IGroup)dataSet).GetSubgroups();
				IList<IParameter> existingParams = ((IGroup)dataSet).GetParameters();

				// A subgroup is dropped when its HideGroupStatus attribute is true or
				// HideNodeWithNoChild finds nothing shown in it. The group's own parameters are
				// returned unfiltered; rows are filtered later in WriteParameters.
				if (m_tableSetting.HideNodeWithNoChild)
				{
					foreach (IGroup subgroup in existingSubGroups)
					{
						Boolean groupDisplayStatus = false;
						IAttribute hideGroupAttrib = subgroup.GetAttribute("HideGroupStatus");
						if (hideGroupAttrib != null)
						{
							groupDisplayStatus = hideGroupAttrib.AsBoolean();
						}
						if (!groupDisplayStatus && !HideNodeWithNoChild(subgroup))
						{
							subDataSets.Add(subgroup);
						}
					}
					subParams = existingParams;

					if (groupIdentificationAttrib != null)
					{
						elementDisplayedLabel = groupIdentificationAttrib.AsDisplayedValue();
					}
				}
				else
				{
					foreach (IElement subgroup in existingSubGroups)
					{
						subDataSets.Add(subgroup);
					}
					subParams = existingParams;

					if (groupIdentificationAttrib != null)
					{
						elementDisplayedLabel = groupIdentificationAttrib.AsDisplayedValue();
					}
				}
			}
			else if (dataSet is IConfiguration)
			{
				IList<IConfiguration> existingSubConfigurations = ((IConfiguration)dataSet).GetSubConfigurations();
				IList<IParameter> existingParams = ((IConfiguration)dataSet).GetParameters();

				if (m_tableSetting.HideNodeWithNoChild && existingSubConfigurations.Count == 0 && existingParams.Count == 0)
				{
					elementDisplayedLabel = null;
				}
				else
				{
					foreach (IElement subconfiguration in existingSubConfigurations)
					{
						subDataSets.Add(subconfiguration);
					}
					subParams = existingParams;
				}
			}

			return elementDisplayedLabel;
		}

		/// <summary>
		/// Recursive: true when the group has no shown parameter and every subgroup is itself
		/// hideable. An empty group gives true; a group whose only content is a subgroup with one
		/// shown parameter gives false.
		/// </summary>
		private Boolean HideNodeWithNoChild(IGroup group)
		{
			IList<IGroup> existingSubGroups = group.GetSubgroups();
			IList<IParameter> existingParams = group.GetParameters();

			Boolean hasParameters = (existingParams.Count > 0);
			Boolean hasSubGroups = (existingSubGroups.Count > 0);

			if (hasParameters)
			{
				// Parameters count only when GetParameterHiddenStatus finds a shown one;
				// parameters without a hide-row attribute do not count.
				hasParameters &= GetParameterHiddenStatus(existingParams);
			}

			if (!hasSubGroups && !hasParameters)
			{
				return true;
			}

			Boolean subGroupsTest = true;
			foreach (IGroup subgroup in existingSubGroups)
			{
				Boolean checkTest = HideNodeWithNoChild(subgroup);
				subGroupsTest &= checkTest;
			}
			if (subGroupsTest && !hasParameters)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// True when at least one parameter has a hide-row attribute whose boolean value is false.
		/// The hide-row settings come from the first column with a non-empty HideRowElementName; a
		/// dynamic property is read through that column's edit attribute.
		/// </summary>
		private bool GetParameterHiddenStatus(IList<IParameter> parameters)
		{
			String hideRowColumnAttributeName = "";
			String editParamAtrributeName = "";
			Boolean displayStatus = false;
			eElementType hideRowColumnAttributeType = eElementType.DynamicProperty;
			IAttribute hideRowColumnAttribute = null;

			foreach (ColumnSetting colSetting in m_tableSetting.ColumnSettings)
			{
				hideRowColumnAttributeName = colSetting.HideRowElementName;
				if (!String.IsNullOrEmpty(hideRowColumnAttributeName))
				{
					hideRowColumnAttributeType = colSetting.HideRowElementType;
					// For a non-dynamic element the edit attribute name stays empty, since the
					// element is read straight from the parameter.
					if (hideRowColumnAttributeType != eElementType.DynamicProperty)
						break;
					editParamAtrributeName = colSetting.EditParamAttribName;
					break;
				}
			}

			foreach (IParameter parameter in parameters)
			{
				if (hideRowColumnAttributeType == eElementType.StaticProperty && !String.IsNullOrEmpty(hideRowColumnAttributeName))
				{
					hideRowColumnAttribute = parameter.GetAttribute(hideRowColumnAttributeName);
				}
				else if (hideRowColumnAttributeType == eElementType.DynamicProperty && !String.IsNullOrEmpty(hideRowColumnAttributeName) && !String.IsNullOrEmpty(editParamAtrributeName))
				{
					IExtendedAttribute editAttribute = parameter.GetAttribute(editParamAtrributeName);
					hideRowColumnAttribute = editAttribute != null ? editAttribute.GetProperty(hideRowColumnAttributeName) : null;
				}

				if (hideRowColumnAttribute != null)
				{
					// Stops at the first shown parameter, since one is enough for a true result.
					displayStatus |= !hideRowColumnAttribute.AsBoolean();
					if (displayStatus)
						break;
				}
			}
			return displayStatus;
		}

		/// <summary>
		/// Depth-first: the node's own parameters come first, then each child's, recursively; a
		/// group with P1 and P2 and a subgroup holding P3 gives [P1, P2, P3] before sorting.
		/// </summary>
		private IList<IParameter> GetParametersList(IElement dataSet)
		{
			List<IParameter> visibleParams = new List<IParameter>();

			IList<IElement> subDataSets = null;
			IList<IParameter> subParams = null;
			GetChildDataElements(dataSet, out subDataSets, out subParams);

			if (subParams != null)
			{
				visibleParams.AddRange(subParams);
			}

			if (subDataSets != null)
			{
				foreach (IElement subDataSet in subDataSets)
				{
					visibleParams.AddRange(GetParametersList(subDataSet));
				}
			}

			return visibleParams;
		}

		private void WriteFlatParameterTable(XmlTextWriter xmlWriter, IElement dataSet)
		{
			// Flat mode puts the whole tree into one list, so sorting spans all levels and no
			// group rows are written.
			List<IParameter> visibleParams = new List<IParameter>();

			visibleParams.AddRange(GetParametersList(dataSet));

			WriteParameters(xmlWriter, visibleParams);
		}

		private void WriteHierarchizedParameterTable(XmlTextWriter xmlWriter, IElement dataSet)
		{
			// The level starts at -1, so the root is not wrapped and its direct children are
			// written at level 0.
			WriteHierarchizedParameterTable(xmlWriter, dataSet, false, -1);
		}

		/// <summary>
		/// Each node's parameters are sorted only among themselves and written before its child
		/// groups.
		/// </summary>
		private void WriteHierarchizedParameterTable(XmlTextWriter xmlWriter, IElement dataSet, Boolean bNested, int level)
		{
			string elementDisplayedLabel = string.Empty;

			IList<IElement> subDataSets = null;
			IList<IParameter> subParams = null;
			elementDisplayedLabel = GetChildDataElements(dataSet, out subDataSets, out subParams);

			if (bNested && !String.IsNullOrEmpty(elementDisplayedLabel))
			{
				// Six non-breaking spaces (U+00A0) per level, then ">" and two more: level 0 gives
				// ">" plus two, level 2 gives twelve, ">", then two.
				String prefix = new String('\u00A0', level * 6) + ">" + new String('\u00A0', 2);
				// ToArgb as eight hex digits with the alpha pair cut off, e.g. FF336699 gives
				// "#336699".
				string groupBarMainColor = "#" + m_tableSetting.GroupBarMainColor.ToArgb().ToString("X8").Substring(2);
				xmlWriter.WriteStartElement(_XMLELEMENT_NESTEDTABLE);
				xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, dataSet.Id);
				xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_PREFIX, prefix);
				xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, elementDisplayedLabel);
				// The group row spans every visible column; the count is written in the invariant
				// culture.
				xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_COLSPAN, m_tableSetting.GetVisibleColumnCount().ToString(CultureInfo.InvariantCulture));
				xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_BGCOLOR, groupBarMainColor);
			}

			if (subParams != null)
			{
				List<IParameter> visibleParams = new List<IParameter>();

				visibleParams.AddRange(subParams);

				WriteParameters(xmlWriter, visibleParams);
			}

			if (subDataSets != null)
			{
				foreach (IElement subDataSet in subDataSets)
				{
					WriteHierarchizedParameterTable(xmlWriter, subDataSet, true, level + 1);
				}
			}

			// Closed after the children, so nested groups sit inside their parent's NestedTable.
			// An empty label means no wrapper, and the children are written at the same XML level.
			if (bNested && !String.IsNullOrEmpty(elementDisplayedLabel))
			{
				xmlWriter.WriteEndElement();
			}
		}

		/// <summary>
		/// Fallback result with the same root shape: id and label "Empty", empty
		/// FdtDocumentVariables and TableHeader, and no rows.
		/// </summary>
		private String GetXmlEmptyDataTable()
		{
			StringBuilder builder = new StringBuilder();

			using (StringWriter strWriter = new StringWriter(builder))
			{
				using (XmlTextWriter xmlWriter = new XmlTextWriter(strWriter))
				{
					xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
					xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, "Empty");
					xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, "Empty");

                    xmlWriter.WriteStartElement(_XMLELEMENT_FDTDOCVAR);
                    {
                        xmlWriter.WriteEndElement();
                    }

					//write table header
					xmlWriter.WriteStartElement(_XMLELEMENT_TABLEHEADER);
					{	
						xmlWriter.WriteEndElement();
					}
					xmlWriter.WriteEndElement();
				}
			}
			return builder.ToString();
		}

		protected virtual String GetColumnAlignment(String columnId)
		{
			// Left by default and for unknown column ids; bitmap columns are centred.
			String align = _ALIGN_LEFT;

			ColumnSetting columnStyle = m_tableSetting.GetColumnSetting(columnId);

			if (columnStyle != null)
			{
				if (columnStyle.StyleType == eStyleType.BitmapWithVariable)
				{
					align = _ALIGN_CENTER;
				}
			}

			return align;
		}

		/// <summary>
		/// The second-row names are aliases with the same values as the FdtDocVar_ members, e.g.
		/// eName equals FdtDocVar_Name; StatusFlag has no alias.
		/// </summary>
		protected enum eFdtDocVariable { FdtDocVar_Name, FdtDocVar_Descriptor, FdtDocVar_Display, FdtDocVar_Unit, FdtDocVar_LowerRange, FdtDocVar_UpperRange, FdtDocVar_StatusFlag,
			eName = FdtDocVar_Name, eLongLabel = FdtDocVar_Descriptor, eCurrentValue = FdtDocVar_Display, eUnit = FdtDocVar_Unit, eMinValue = FdtDocVar_LowerRange, eMaxValue = FdtDocVar_UpperRange };

		/// <summary>
		/// The base maps nothing, so FdtDocumentVariables stays empty. An override returns the id
		/// to write for a variable; null or empty skips it.
		/// </summary>
		protected virtual String GetFdtDocumentVariableMapping(eFdtDocVariable fdtDocVariable)
		{
			return null;
		}

		/// <summary>
		/// Writes the root, the FDT mappings, the header and then the rows. It needs
		/// m_elementToPrint and m_tableSetting, both set by DoExecute.
		/// </summary>
		protected virtual String GetXmlDataTable()
		{
			StringBuilder builder = new StringBuilder();

			using (StringWriter strWriter = new StringWriter(builder))
			{
				using (XmlTextWriter xmlWriter = new XmlTextWriter(strWriter))
				{
					Dictionary<eFdtDocVariable, String> fdtVariables = new Dictionary<eFdtDocVariable, string>()
					{
						{ eFdtDocVariable.FdtDocVar_Name, _XMLELEMENTATTRIB_FDTNAME },
						{ eFdtDocVariable.FdtDocVar_Descriptor, _XMLELEMENTATTRIB_FDTDESC },
						{ eFdtDocVariable.FdtDocVar_Display, _XMLELEMENTATTRIB_FDTDISP },
						{ eFdtDocVariable.FdtDocVar_Unit, _XMLELEMENTATTRIB_FDTUNIT },
						{ eFdtDocVariable.FdtDocVar_LowerRange, _XMLELEMENTATTRIB_FDTMIN },
						{ eFdtDocVariable.FdtDocVar_UpperRange, _XMLELEMENTATTRIB_FDTMAX },
						{ eFdtDocVariable.FdtDocVar_StatusFlag, _XMLELEMENTATTRIB_FDTSTATUS }
					};

					//write title
					xmlWriter.WriteStartElement(_XMLELEMENT_PARAMTABLE);
					xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, m_elementToPrint.Id);
					xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, m_title);

					//write FDT doc variables
					xmlWriter.WriteStartElement(_XMLELEMENT_FDTDOCVAR);
					foreach (eFdtDocVariable fdtVar in fdtVariables.Keys)
					{
						String mappedVariable = GetFdtDocumentVariableMapping(fdtVar);
						if (!String.IsNullOrEmpty(mappedVariable))
						{
							xmlWriter.WriteStartElement(_XMLELEMENT_FDTMAPPING);
							xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_FDTID, fdtVariables[fdtVar]);
							xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, mappedVariable);
							xmlWriter.WriteEndElement();
						}
					}
					xmlWriter.WriteEndElement();

					//write table header
					xmlWriter.WriteStartElement(_XMLELEMENT_TABLEHEADER);
					{
						foreach (ColumnSetting colSetting in m_tableSetting.ColumnSettings)
						{
							if (!colSetting.Hidden)
							{
								xmlWriter.WriteStartElement(_XMLELEMENT_COLUMNHEADER);
								xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_ID, colSetting.Id);
								xmlWriter.WriteAttributeString(_XMLELEMENTATTRIB_LABEL, colSetting.Label);
								xmlWriter.WriteEndElement();
							}
						}
					}
					xmlWriter.WriteEndElement();

					// Any grid mode other than Tree or Flat leaves the table with its header and
					// no rows.
					switch (m_tableSetting.GridMode)
					{
						case eGridMode.Tree:
							WriteHierarchizedParameterTable(xmlWriter, m_elementToPrint);
							break;
						case eGridMode.Flat:
							WriteFlatParameterTable(xmlWriter, m_elementToPrint);
							break;
						default:
							break;
					}
					
					xmlWriter.WriteEndElement();
				}
			}
			return builder.ToString();
		}

		#endregion

		#region OVERRIDE

		/// <summary>
		/// Arguments: [0] parameter model, [1] online flag, [2] title, [3] id of a group or
		/// configuration, [4] global configuration model, [5] optional filter dictionary. With
		/// fewer than five, the empty table is returned. The result is a one-element array holding
		/// the XML string.
		/// </summary>
		protected override object[] DoExecute(params object[] arguments)
		{
			String tableDesc = GetXmlEmptyDataTable();
			if (arguments != null && arguments.Length > 4)
			{
				IModel parameterModel = (IModel)arguments[0];
				m_isDeviceOnLine = (Boolean)arguments[1];
				m_title = (String)arguments[2];
				String tableElementId = (String)arguments[3];
				IModel globalConfigurationModel = (IModel)arguments[4];
				m_tableSetting = new PSGridSetting();
				// The theme is applied after loading, chosen by the online flag.
				m_tableSetting.LoadConfiguration(globalConfigurationModel);

				if (arguments.Length > 5)
				{
					m_filterSettings = (Dictionary<String, String>)arguments[5];
				}

				// A null or absent sixth argument gives an empty dictionary, so no status filter
				// applies.
				if (m_filterSettings == null || arguments.Length <= 5)
				{
					m_filterSettings = new Dictionary<String, String>();
				}

				if (m_tableSetting != null)
				{
					if (m_isDeviceOnLine)
					{
						m_tableSetting.SetDefaultOrangeTheme();
					}
					else
					{
						m_tableSetting.SetDefaultBlueTheme();
					}
				}

				if (parameterModel != null)
				{
					// Groups are searched first; configurations only when no group has that id.
					m_elementToPrint = parameterModel.GetGroup(tableElementId);
					if (m_elementToPrint == null)
					{
						m_elementToPrint = parameterModel.GetConfiguration(tableElementId);
					}
				}

				// When neither lookup finds the id, the empty table prepared at the start is
				// returned.
				if (m_elementToPrint != null && m_tableSetting != null)
				{
					tableDesc = GetXmlDataTable();
				}
			}

			return new object[] { tableDesc };
		}
		#endregion
	}
}
