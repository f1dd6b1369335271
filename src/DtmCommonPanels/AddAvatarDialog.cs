/*
 * A dialog for picking one avatar from tabbed lists (favourites, device, load, application and
 * custom) and handing it back to its caller. BuildLayout asks the HMI presenter for three lists
 * and replaces names and descriptions with resource strings where they exist. It then fills the
 * selected tab with AvatarInfoTile controls. All tabs share one FlowLayoutPanel, which is moved
 * into whichever tab is being shown. Clicking a tile fills the info area on the right.
 * Double-clicking a tile, or pressing Add, runs AddAvatar. AddAvatar checks the device's space,
 * width, current and byte limits, then writes the avatar into Result[0] and closes the dialog.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using GarneVik.CustomControls;
using DtmCommonShared;
using System.Linq;
using System.Collections.Generic;

namespace DtmCommonPanels
{
    /// <summary>
    /// The Favourites tab is selected first (SelectedIndex 0). If it holds no favourites on the
    /// opening load, DisplayAvatars switches to the Device tab. State shared between handlers is
    /// SelectedTab, SelectedAvatarTile and the three lists.
    /// </summary>
    public class AddAvatarDialog : GUILibraryInterfaces.DialogBox.PSDialogBoxGeneric
    {
        #region private variables
        /// <summary>The normal</summary>
        private const string Normal = "NORMAL";
        /// <summary>The disabled</summary>
        private const string Disabled = "DISABLED";
        /// <summary>The selected</summary>
        private const string Selected = "SELECTED";
        /// <summary>The avatar information collection</summary>
        private List<Avatar> avatarInfoCollection = null;
        /// <summary>The AvatarViewFlowLayoutPanel</summary>
        private System.Windows.Forms.FlowLayoutPanel avatarViewFlowLayoutPanel;
        /// <summary>The user selecting tab</summary>
        private bool userSelectingTab = false;
        /// <summary>The components</summary>
        private System.ComponentModel.IContainer components;
        /// <summary>The selected avatar information panel</summary>
        private System.Windows.Forms.Panel selectedAvatarInfoPanel;
        /// <summary>The AvatarName</summary>
        private System.Windows.Forms.Label avatarName;
        /// <summary>The PictureBox1</summary>
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>The Label1</summary>
        private System.Windows.Forms.Label label1;
        /// <summary>The searchTextBox</summary>
        private System.Windows.Forms.TextBox searchTextBox;
        /// <summary>The searchLabel</summary>
        private System.Windows.Forms.Label searchLabel;
        /// <summary>
        /// Heading above the description text in label1. It stays blank until a non-empty
        /// description is shown.
        /// </summary>
        private System.Windows.Forms.Label descriptionLabel;
        /// <summary>
        /// Heading above avatarName. It is set only when a non-empty name is shown.
        /// </summary>
        private System.Windows.Forms.Label titleLabel;
        /// <summary>
        /// Each tab page's Tag (Favourites, Device, Load, Application, CUSTOM) is the value the
        /// filters compare with Avatar.type or check for the special tabs.
        /// </summary>
        private TabControlEx avatarTabControl;
        private TabPage tabPageDevice;
        private TabPage tabPageLoad;
        private TabPage tabPageApplication;
        private TabPage tabPageFavourites;
        /// <summary>
        /// Runs AddAvatar on SelectedAvatarTile, the same path a double-click takes.
        /// </summary>
        private Button addAvatarButton;
        private Button cancelButton;
        private TabPage tabPageCustom;
        #endregion

        #region Private Properties       
        /// <summary>Gets or sets the selected tab.</summary>
        /// <value>The selected tab.</value>
        private TabPage SelectedTab
        {
            // Null until the first LoadSelectedAvatarType. It is compared there so that
            // reselecting the current tab does not rebuild its tiles.
            get;set;
        }

        /// <summary>Gets the flow layout controls.</summary>
        /// <value>The flow layout controls.</value>
        private ControlCollection FlowLayoutControls
        {
            get
            {
                // Holds the tiles of the tab that was filled most recently, because the single
                // panel is reused by every tab.
                return avatarViewFlowLayoutPanel.Controls;
            }
        }

        /// <summary>Gets or sets the selected avatar tile.</summary>
        /// <value>The selected avatar tile.</value>
        private AvatarInfoTile SelectedAvatarTile
        {
            // Set by the click handler, and cleared when a displayed list is empty, so the Add
            // button then does nothing.
            get;set;
        }

        /// <summary>Gets the avatar information collection.</summary>
        /// <value>The avatar information collection.</value>
        private List<Avatar> AvatarInfoCollection
        {
            get
            {
                // Becomes null if the presenter's collection has a null AvatarInformation list;
                // the loading and click paths return early in that case.
                return avatarInfoCollection;
            }
        }

        private List<FavAvatar> FavAvatarList
        {
            // Replaced by the presenter's list when one is returned. UpdateFavList adds and
            // removes entries in place, and tile building and the Favourites filter read it.
            get; set;
        }

        /// <summary>
        /// Shown on the CUSTOM tab as it is, instead of as a filter over AvatarInfoCollection.
        /// Deleting a custom tile removes its entry here.
        /// </summary>
        private List<Avatar> CustomAvatarsList { get; set; }

        /// <summary>
        /// Prefix joined to each Avatar.ImagePath. The joined string is then used as a format
        /// string, so a {0} placeholder in it receives Normal, Disabled or Selected.
        /// </summary>
        private string BitMapFolderPath { get; set; }        

        /// <summary>
        /// Sets the information area image.
        /// </summary>
        /// <value>
        /// The information area image.
        /// </value>
        private string InfoAreaImage
        {
            set
            {
                // A path to a file that does not exist clears the picture instead of throwing.
                if (File.Exists(value))
                {
                    var image = Image.FromFile(value);
                    pictureBox1.Image = image;
                }
                else
                {
                    pictureBox1.Image = null;
                }
            }
        }

        /// <summary>
        /// Sets the information area avatar name.
        /// </summary>
        /// <value>
        /// The information area avatar name.
        /// </value>
        private string InfoAreaAvatarName
        {
            set
            {
                // An empty value leaves the heading unchanged. ClearInfoAreaDetails blanks the
                // heading itself before calling this setter.
                if(value != string.Empty)
                {
                    titleLabel.Text = Properties.Resources.Title_Title;
                }
                avatarName.Text = value;
            }
        }

        /// <summary>
        /// Sets the information area avatar description.
        /// </summary>
        /// <value>
        /// The information area avatar description.
        /// </value>
        private string InfoAreaAvatarDescription
        {
            set
            {
                // Same rule as the name setter: only a non-empty description sets the heading.
                if (value != string.Empty)
                {
                    descriptionLabel.Text = Properties.Resources.Title_Description;
                }
                label1.Text = value;
            }
        }
        #endregion


        #region ctor
        /// <summary>Initializes a new instance of the <see cref="AddAvatarDialog" /> class.</summary>
        public AddAvatarDialog()
        {
            // The designer controls must exist before anything below touches them.
            InitializeComponent();
            // Empty lists let the filters and tile building run even if the presenter returns
            // nothing.
            avatarInfoCollection = new List<Avatar>();
            FavAvatarList = new List<FavAvatar>();
            CustomAvatarsList = new List<Avatar>();
            // The shared tile panel is created in code and has no parent until DisplayAvatars adds
            // it to a tab page.
            avatarViewFlowLayoutPanel = new FlowLayoutPanel();
            avatarViewFlowLayoutPanel.Dock = DockStyle.Fill;
            // Wrapping plus AutoScroll lets the 250x58 tiles flow into rows and scroll vertically
            // inside the tab.
            avatarViewFlowLayoutPanel.WrapContents = true;
            avatarViewFlowLayoutPanel.AutoScroll = true;
            avatarViewFlowLayoutPanel.FlowDirection = FlowDirection.LeftToRight;
            avatarViewFlowLayoutPanel.AutoSize = false;
        }

        /// <summary>Gets the HMI presenter.</summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public override HMIPresenter GetHMIPresenter(string id)
        {
            // Returns the same inherited presenter whatever id is passed. AddAvatar relies on this
            // when it asks for panelId.
            return hmiPresenter;
        }

        /// <summary>Builds the layout.</summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            // The base layout runs first. All three lists must be loaded before the first tab is
            // filled, because tiles are built from them.
            base.BuildLayout(context);
            GetAllAvatarList();
            GetFavAvatarList();
            GetCustomAvatarsList();
            // The tab selected at start is Favourites, so a dialog with no favourites falls
            // through to the Device tab inside DisplayAvatars.
            LoadSelectedAvatarType(avatarTabControl.SelectedTab); //Set default selected tab as fav  

        }

        /// <summary>
        /// Gets the all avatar list.
        /// </summary>
        private void GetAllAvatarList()
        {
            if (hmiPresenter != null)
            {
                // The expected reply is a two-element array holding the avatar collection and the
                // bitmap folder path. Any other shape leaves the empty list and a null folder
                // path.
                var avatarGuiDetails = hmiPresenter.GetInfo("GET_AVATAR_LIST") as object[];
                if(avatarGuiDetails !=null && avatarGuiDetails.Length == 2 && avatarGuiDetails[0] is AvatarInformationCollection && avatarGuiDetails[1] is string)
                {
                    var avatarInfo = avatarGuiDetails[0] as AvatarInformationCollection;
                    // If AvatarInformation is null, the field becomes null and later loading and
                    // click handling return early.
                    avatarInfoCollection = avatarInfo?.AvatarInformation;
                    BitMapFolderPath = avatarGuiDetails[1].ToString();

                    if (avatarInfoCollection != null)
                    {
                        foreach (var avatar in avatarInfoCollection)
                        {
                            // Resource keys are the avatar id plus a suffix. For example, id "A7"
                            // looks up "A7_Name"; if a string is found, it overwrites avatar.Name,
                            // otherwise the presenter's name stays.
                            string translatedString = Properties.Resources.ResourceManager.GetString(avatar.id + "_Name");
                            if (string.IsNullOrEmpty(translatedString))
                            {
                                translatedString = avatar.Name;
                            }
                            else
                            {
                                avatar.Name = translatedString;
                            }

                            // Description lookup uses the same rule with the "_Description"
                            // suffix.
                            translatedString = Properties.Resources.ResourceManager.GetString(avatar.id + "_Description");
                            if (string.IsNullOrEmpty(translatedString))
                            {
                                translatedString = avatar.Description;
                            }
                            else
                            {
                                avatar.Description = translatedString;
                            }

                        }
                    }
                }
            }
        }


        /// <summary>Gets the set of Fav Avatar Info.</summary>
        public void GetFavAvatarList()
        {
            // A null or wrongly typed reply keeps the current FavAvatarList, which starts as the
            // empty list from the constructor.
            if (hmiPresenter != null)
            {
                var avatarFavorites= hmiPresenter.GetInfo("GET_FAV_AVATAR_LIST") as FavAvatarCollection;

                if (avatarFavorites!= null)
                {
                    FavAvatarList = avatarFavorites.FavAvatarList;
                }
            }
        }

        /// <summary>
        /// Gets custom avatars list.
        /// </summary>
        private void GetCustomAvatarsList()
        {
            if (hmiPresenter != null)
            {
                // Custom avatars come as a separate collection, and its list replaces
                // CustomAvatarsList as a whole.
                var customAvatars = hmiPresenter.GetInfo("GET_CUSTOM_AVATAR_LIST") as AvatarInformationCollection;

                if (customAvatars != null)
                {
                    CustomAvatarsList = customAvatars.AvatarInformation;

                    foreach (var avatar in CustomAvatarsList)
                    {
                        // Custom names and descriptions are localised with the same id-plus-suffix
                        // keys as the main list.
                        string translatedString = Properties.Resources.ResourceManager.GetString(avatar.id + "_Name");
                        if (string.IsNullOrEmpty(translatedString))
                        {
                            translatedString = avatar.Name;
                        }
                        else
                        {
                            avatar.Name = translatedString;
                        }

                        translatedString = Properties.Resources.ResourceManager.GetString(avatar.id + "_Description");
                        if (string.IsNullOrEmpty(translatedString))
                        {
                            translatedString = avatar.Description;
                        }
                        else
                        {
                            avatar.Description = translatedString;
                        }

                    }
                }
            }
        }
        #endregion

        #region Add Avatar Search

        /// <summary>
        /// Performs the search.
        /// </summary>
        /// <param name="text">The text.</param>
        private void PerformSearch(string text)
        {
            // Any exception raised while filtering is written to Trace and swallowed, so the tiles
            // already shown stay on screen.
            try
            { 
                if (AvatarInfoCollection != null)
                {
                    var filteredAvatarInfoCollection = new List<Avatar>();
                    // The tab's Tag picks the subset searched when the text is empty.
                    var selectedTabTag = SelectedTab.Tag?.ToString();

                    //Select any result based on the text or select the favourites tile or select the respective tile
                    var filteredAvatars = text.Equals(string.Empty) 
                                            ? ("Favourites".Equals(selectedTabTag)
                                                ? AvatarInfoCollection.Where(c => FavAvatarList.Any(w => w.Avatar == c.id))
                                                : AvatarInfoCollection.Where(x =>
                                                       x.type.Equals(selectedTabTag))
                                                        ) 
                                            : AvatarInfoCollection;

                    // Only avatars whose isEnabled string is exactly "true" are kept, and the
                    // match ignores case on name or description. With empty text, IndexOf returns
                    // 0, so every enabled avatar of the tab passes. Non-empty text searches the
                    // whole collection across all tabs; for example, "pump" also finds "Water
                    // Pump" from another tab. On the CUSTOM tab, empty text filters
                    // AvatarInfoCollection by type "CUSTOM" rather than using CustomAvatarsList.
                    filteredAvatarInfoCollection = filteredAvatars.Where(x => (x.isEnabled == "true") && (x.Name.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0
                                                                     || x.Description?.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).ToList();

                    // With no match, the previous tiles are left as they are. With matches,
                    // performSearch is true so DisplayAvatars rebuilds past its already-loaded
                    // check.
                    if (filteredAvatarInfoCollection != null && filteredAvatarInfoCollection.Count() > 0)
                    {
                        DisplayAvatars(filteredAvatarInfoCollection, false, true);
                    }
                }
            }
            catch(Exception exception)
            {
                Trace.WriteLine("AddAvatarDialog::ERROR=" + exception.Message);
            }
        }

        #endregion

        #region Load and Display Avatar

        /// <summary>
        /// Loads the type of the selected avatar.
        /// </summary>
        /// <param name="selectedAvatarType">Type of the selected avatar.</param>
        private void LoadSelectedAvatarType(TabPage selectedAvatarType)
        {
            // Reselecting the current tab keeps its tiles and info area untouched.
            if (SelectedTab == selectedAvatarType)
            {
                return;
            }

            ClearInfoAreaDetails();
            // SelectedTab must be set before LoadAvatarTiles, because the filter reads its Tag.
            SelectedTab = selectedAvatarType;
            LoadAvatarTiles();
        }

        /// <summary>
        /// Clears the information area details.
        /// </summary>
        private void ClearInfoAreaDetails()
        {
            // The headings are blanked here because the name and description setters only ever set
            // them.
            titleLabel.Text = string.Empty;
            descriptionLabel.Text = string.Empty;

            InfoAreaAvatarName = string.Empty;
            InfoAreaAvatarDescription = string.Empty;
            pictureBox1.Image = null;
        }

        /// <summary>Loads the avatar tiles.</summary>
        private void LoadAvatarTiles()
        {
            // With no main collection, nothing is shown, not even the custom list.
            if (AvatarInfoCollection == null)
            {
                return;
            }

            List<Avatar> filteredAvatars = new List<Avatar>();
            bool isCustomAvatar=false;
            var selectedTabTag = SelectedTab.Tag?.ToString();
            // For Favourites, tiles follow the order of AvatarInfoCollection, not the order of
            // FavAvatarList, and favourite ids with no matching avatar are dropped.
            if ("Favourites".Equals(selectedTabTag))
            {
                filteredAvatars = AvatarInfoCollection.Where(c => FavAvatarList.Any(w => w.Avatar == c.id)).ToList();
                isCustomAvatar = false;
            }
            else if("CUSTOM".Equals(selectedTabTag))
            {
                // The custom list is displayed as custom tiles, which get delete buttons and show
                // CustomAvatarID as their description.
                filteredAvatars = CustomAvatarsList;
                isCustomAvatar = true;
            }
            else
            {
                // Other tabs match Avatar.type with the Tag exactly and case-sensitively. For
                // example, tag "Load" keeps only avatars whose type is "Load".
                filteredAvatars = AvatarInfoCollection.Where(x => x.type.Equals(selectedTabTag)).ToList();
                isCustomAvatar = false;
            }
            DisplayAvatars(filteredAvatars, isCustomAvatar);
        }

        /// <summary>Displays the avatars.</summary>
        /// <param name="avatars">The avatars.</param>
        /// <param name="isCustomAvatar">if set to <c>true</c> the avatars are custom avatars.</param>
        /// <param name="performSearch">if set to <c>true</c> the avatars are search results.</param>
        private void DisplayAvatars(IEnumerable<Avatar> avatars, bool isCustomAvatar, bool performSearch=false)
        {
            //If the tabs fav, device, load, application already loaded
            if ((SelectedTab.Controls.OfType<FlowLayoutPanel>().Count() > 0) && !performSearch && !isCustomAvatar)
            {
                // A tab that already holds a FlowLayoutPanel is not rebuilt for a plain load.
                // Searches always rebuild, and so do custom lists, so a deletion is shown.
                return;
            }

            //Hide the Flow Layout Panel while loading
            avatarViewFlowLayoutPanel.Hide();

            //Clear previous avatars in FlowLayoutPanel
            FlowLayoutControls.Clear();

            //Adding avatars to instance of Flow Layout Panel
            var avatarInfoTileList = new List<AvatarInfoTile>();

            // A null sequence produces no tiles, which takes the empty-list path below.
            if (avatars != null)
            {
                // Each tile is 250 by 58 pixels. Custom tiles show a delete button and
                // description, place the name label at 8 instead of 20, and hide the favourite
                // icon.
                avatars.ToList().ForEach(avatar =>
                {
                    var height = 58;
                    var width = 250;
                    var avatarInfoTile = new AvatarInfoTile()
                    {
                       //Size and visibility
                       Size = new System.Drawing.Size(width, height),
                       FavIconVisible = !isCustomAvatar,


                        IsCustomAvatar = isCustomAvatar,

                        //Avatar Identifier and Name
                        AvatarId = avatar.id,
                        AvatarName = avatar.Name,

                        //Avatar Description
                        AvatarDescription = isCustomAvatar ? avatar.CustomAvatarID : avatar.Description,
                        ShowAvatarLocation = false,

                        /****************************** Other attributes ******************************/
                        //Tile placement
                        Margin = new System.Windows.Forms.Padding(3, 3, 3, 3),

                        //Custom Avatar Related Properties
                        IsCloseable = isCustomAvatar,
                        ShowDelete = isCustomAvatar,
                        BackColor = System.Drawing.Color.FromArgb(237, 237, 237),
                        ShowHideDescription = isCustomAvatar,

                        AvatarNameLabelLocation = isCustomAvatar ? 8 : 20,

                        IsAvatarNameWrapped = !isCustomAvatar,
                    };

                    //On Clicked event of an avatar
                    avatarInfoTile.OnClicked += AvatarInfoTile_OnClicked;

                    //On Double Clicked event of an avatar
                    avatarInfoTile.OnDoubleClicked += AvatarTile_OnDoubleClicked;

                    //Avatar Image
                    avatarInfoTile.AvatarImage = System.Convert.ToBoolean(avatar.isEnabled) ? string.Format(BitMapFolderPath + avatar.ImagePath, Normal) : string.Format(BitMapFolderPath + avatar.ImagePath, Disabled);

                    // This branch follows the avatar's own IsCustomAvatar flag, not the
                    // isCustomAvatar argument. Only non-custom avatars get the favourite toggle,
                    // marked when their id appears in FavAvatarList.
                    if (!avatar.IsCustomAvatar)
                    {
                        //Add favourites attribute only incase of non custom avatars
                        avatarInfoTile.OnFavChecked += AvatarTile_OnFavChecked;

                        //Favourite Information
                        avatarInfoTile.IsFav = (bool)FavAvatarList?.Where(x => x.Avatar.Equals(avatar.id)).Any();


                    }
                    else
                    {
                        // The custom id is copied onto the tile because the delete handler and
                        // AddAvatar find the CustomAvatarsList entry by it.
                        avatarInfoTile.OnRemoveClicked += AvatarTile_OnDeleteClicked;
                        avatarInfoTile.CustomAvatarID = avatar.CustomAvatarID;
                        //Add custom id for deleting custom avatar details
                    }

                    avatarInfoTileList.Add(avatarInfoTile);
                });
            }

            // The first tile is asked to select itself, so a freshly shown list starts with a
            // selection.
            if (avatarInfoTileList.Count > 0)
            {
                avatarInfoTileList[0].SelectAvatar();
            }
            else
            {
                // An empty list leaves no selection, so the info area is blanked and the Add
                // button does nothing.
                ClearInfoAreaDetails();
                SelectedAvatarTile = null;
            }


            // Tiles are added in one batch while the panel is hidden, and the panel is shown again
            // afterwards.
            FlowLayoutControls.AddRange(avatarInfoTileList.ToArray());
            avatarViewFlowLayoutPanel.Show();

            // Adding the panel to this tab's Controls moves it out of the tab that held it before,
            // since a control has a single parent.
            SelectedTab.Controls.Add(avatarViewFlowLayoutPanel);

            // userSelectingTab is set only by AvatarTabControl_Selected and never reset. This
            // fallback to the Device tab therefore applies only before the user has changed tabs.
            if (avatarInfoTileList.Count == 0 && SelectedTab == tabPageFavourites && userSelectingTab == false)
            {
                avatarTabControl.SelectedTab = tabPageDevice;
                LoadSelectedAvatarType(avatarTabControl.SelectedTab);
            }
        }

        #endregion

        #region Avatar Info Tile Events

        /// <summary>
        /// Handles the OnClicked event of the AvatarInfoTile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AvatarInfoTile_OnClicked(object sender, EventArgs e)
        {
            // Without the main collection there is no image path to rebuild, so the click is
            // ignored.
            if (AvatarInfoCollection == null)
            {
                return;
            }

            //Reset selection and image of all avatar tiles
            foreach (var control in FlowLayoutControls)
            {
                // Every tile first goes back to unselected, with its Normal or Disabled image. A
                // tile whose id is not in AvatarInfoCollection gets a null avatar, and
                // Convert.ToBoolean(null) is false, so it takes the Disabled format.
                if (control is AvatarInfoTile tile)
                {
                    tile.IsSelected = false;

                    var selectedAvatar = AvatarInfoCollection.FirstOrDefault(x => (x.id.Equals(tile.AvatarId)));
                    var selectedAvatarImagePath = selectedAvatar?.ImagePath;
                    tile.AvatarImage = System.Convert.ToBoolean(selectedAvatar?.isEnabled) ? string.Format(BitMapFolderPath + selectedAvatarImagePath, Normal) : string.Format(BitMapFolderPath + selectedAvatarImagePath, Disabled);
                }
            }

            //Select the clicked avatar tile
            var avatarTile = sender as AvatarInfoTile;
            if (avatarTile != null)
            {
                // The clicked tile gets the Selected image only when its avatar is enabled; a
                // disabled one keeps the Disabled image.
                var avatar = AvatarInfoCollection.FirstOrDefault(x => x.id.Equals(avatarTile.AvatarId));

                if (avatar != null)
                {
                    var avatarImagPath = BitMapFolderPath + avatar.ImagePath;
                    var isAvatarEnabled = Convert.ToBoolean(avatar.isEnabled);

                    avatarTile.IsSelected = true;

                    avatarTile.AvatarImage = isAvatarEnabled ? string.Format(avatarImagPath, Selected) : string.Format(avatarImagPath, Disabled);
                }

                //Update Info Area Details
                InfoAreaImage = avatarTile.AvatarImage;
                InfoAreaAvatarName = avatarTile.AvatarName;
                InfoAreaAvatarDescription = avatar?.Description ?? string.Empty;

                // Remembered so that the Add button acts on the last tile clicked.
                SelectedAvatarTile = avatarTile;
            }
        }

        /// <summary>
        /// Handles the OnFavChecked event of the AvatarTile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void AvatarTile_OnFavChecked(object sender, EventArgs e)
        {
            if (sender is AvatarInfoTile avatarTile)
            {
                // Passes the tile's current IsFav state, and UpdateFavList brings the list in line
                // with it.
                UpdateFavList(avatarTile.IsFav, avatarTile.AvatarId);
            }
        }

        /// <summary>
        /// Handles the OnRemoveClicked event of the AvatarTile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void AvatarTile_OnDeleteClicked(object sender, EventArgs e)
        {
            if (sender is AvatarInfoTile avatarTile)
            {
                // Nothing is deleted unless the user confirms with OK.
                var result = MessageBox.Show(Properties.Resources.Custom_Avatar_Remove_Confirmation_Text, Properties.Resources.Remove_Custom_Avatar_Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (result.Equals(DialogResult.OK))
                {
                    if (avatarTile.IsCustomAvatar)
                    {
                        // The entry is found by CustomAvatarID; a tile whose id is not in the list
                        // is ignored.
                        var avatar = CustomAvatarsList.FirstOrDefault(x => x.CustomAvatarID == avatarTile.CustomAvatarID);
                        if (avatar != null)
                        {
                            // The file on disk is deleted before the entry is removed from the
                            // list and the tiles are rebuilt. The rebuild goes through
                            // DisplayAvatars with isCustomAvatar true, so the already-loaded check
                            // does not block it.
                            File.Delete(avatar.CustomAvatarLocation);
                            CustomAvatarsList.Remove(avatar);
                            ClearInfoAreaDetails();
                            LoadAvatarTiles();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the On Double Clicked event of the avatar tile.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void AvatarTile_OnDoubleClicked(object sender, EventArgs e)
        {
            // A sender that is not a tile becomes null, which AddAvatar ignores.
            var selectedAvatar = sender as AvatarInfoTile;

            AddAvatar(selectedAvatar);
        }

        /// <summary>
        /// Adds the avatar.
        /// </summary>
        /// <param name="selectedAvatar">The selected avatar.</param>
        private void AddAvatar(AvatarInfoTile selectedAvatar)
        {
            // Null is returned early here, as from a double-click on a non-tile sender.
            if (selectedAvatar == null)
            {
                return;
            }

            // Even custom tiles need a base avatar with the same id in AvatarInfoCollection;
            // without one, nothing is added.
            var avatarInformation = AvatarInfoCollection.FirstOrDefault(x => x.id == selectedAvatar.AvatarId);
            if (avatarInformation == null)
            {
                return;
            }

            if(selectedAvatar.IsCustomAvatar)
            {
                var customAvatar = CustomAvatarsList.FirstOrDefault(x => x.CustomAvatarID == selectedAvatar.CustomAvatarID);
                // Custom fields are written onto the object CreateObjectCopy returns. The id,
                // location and devices come from the matching CustomAvatarsList entry, or are null
                // when there is none.
                avatarInformation = avatarInformation.CreateObjectCopy() as Avatar;
                avatarInformation.IsCustomAvatar = selectedAvatar.IsCustomAvatar;
                avatarInformation.CustomAvatarID = customAvatar?.CustomAvatarID;
                avatarInformation.CustomAvatarLocation = customAvatar?.CustomAvatarLocation;
                avatarInformation.Devices = customAvatar?.Devices;
            }


            //Check if the avatar adding is possible for the current device
            if (hmiPresenter != null)
            {
                // Checking Available space details

                var availableSpaceDetails = hmiPresenter.GetInfo("GET_AVAILABLE_SPACE_DETAILS") as object[];

                // This device reference is compared with "TPRBCPFB" to decide whether the byte
                // limit applies.
                object devRef = hmiPresenter.GetInfo("GET_DEVICE_REFERENCE");

                bool avatarSpaceCheck = true, isMemoryExceeded = false;

                // Any reply other than a five-element array skips the whole check, so nothing is
                // added and no message is shown.
                if (availableSpaceDetails != null && availableSpaceDetails.Length == 5)
                {
                    ushort availableSpace, availableWidth, availableAmps, availableBytes;
                    ushort avatarDev, avatarWidth, avatarEnergy, avatarInputBytes;
                    bool isTPRBC;
                    // A value that fails to parse leaves its variable at 0 or false, because
                    // TryParse sets the out value before returning false.
                    bool.TryParse(availableSpaceDetails[3].ToString(), out isTPRBC);
                    ushort.TryParse(availableSpaceDetails[0].ToString(), out availableSpace);
                    ushort.TryParse(availableSpaceDetails[1].ToString(), out availableWidth);
                    ushort.TryParse(availableSpaceDetails[2].ToString(), out availableAmps);
                    ushort.TryParse(availableSpaceDetails[4].ToString(), out availableBytes);

                    // Each device the avatar carries uses one unit of available space.
                    avatarDev = (ushort)avatarInformation.Devices.Count;
                    ushort.TryParse(avatarInformation.Width, out avatarWidth);
                    ushort.TryParse(avatarInformation.EnergyConsumption, out avatarEnergy);
                    ushort.TryParse(avatarInformation.InputByteCount, out avatarInputBytes);
                    // A "SIM" avatar on a device whose TPRBC flag is false needs one extra slot.
                    // For example, 2 devices count as 3.
                    if ("SIM".Equals(avatarInformation.avatarType) && !isTPRBC)
                    {
                        avatarDev = (ushort)(avatarDev + 1);
                    }
                    // The ushort operands are promoted to int, so the difference can go negative.
                    // For example, 2 available slots minus 3 needed gives -1, which fails the
                    // check.
                    if (
                        (availableSpace - avatarDev) < 0 ||
                        (availableWidth - avatarWidth) < 0 ||
                        (availableAmps - avatarEnergy) < 0)
                    {
                        avatarSpaceCheck = false;
                    }
                    // The sum of the avatar's input bytes and the reported byte count is compared
                    // with 240. For example, 200 + 40 = 240 counts as exceeded.
                    if (((avatarInputBytes + availableBytes) >= 240))
                        isMemoryExceeded = true;

                    // A space failure shows the warning through the presenter and adds nothing.
                    if (!avatarSpaceCheck)
                    {
                        hmiPresenter.SetInfo("ShowAvailableSpace_Warning", null);
                        return;
                    }
                    // The byte limit blocks the add only when the device reference is "TPRBCPFB".
                    if (isMemoryExceeded && "TPRBCPFB".Equals(devRef))
                    {
                        hmiPresenter.SetInfo("ShowAvailableSpace_Warning", null);
                        return;
                    }

                    // Only enabled avatars are added, and only after the document presenter
                    // accepts the change through ValidateModification.
                    if (avatarInformation != null && Convert.ToBoolean(avatarInformation.isEnabled))
                    {
                        var docPresenter = GetHMIPresenter(panelId);
                        if (docPresenter != null)
                        {
                            docPresenter.UpdateModifiedDataType(TypeOfDatasetChange.AvatarData);
                            if (docPresenter.ValidateModification())
                            {
                                //Return the selected avatar as the dialog result and exit
                                var result = this.Result;
                                // The chosen avatar goes into the first result slot just before
                                // the dialog closes.
                                result[0] = avatarInformation;
                                CloseDialogBox();
                            }
                        }
                    }
                    else if (avatarInformation != null)
                    {
                        // A disabled avatar produces a message naming its id and name instead of
                        // being added.
                        hmiPresenter.SetInfo("ShowMessage", string.Format(Properties.Resources.Message_Avatar_Not_Supported, avatarInformation.id, avatarInformation.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Updates the fav list.
        /// </summary>
        /// <param name="isFav">if set to <c>true</c> [is fav].</param>
        /// <param name="avatarId">The avatar identifier.</param>
        private void UpdateFavList(bool isFav, string avatarId)
        {
            //If is Fav item exist in the list update favourites
            if (FavAvatarList.Any(x => x.Avatar == avatarId) ^ isFav)
            {
                // Exclusive-or means the list changes only when its membership differs from the
                // requested state. An id that is already present is never added twice, and an
                // absent id is never removed.
                if (isFav)
                {
                    FavAvatarList.Add(new FavAvatar() { Avatar = avatarId });
                }
                else
                {
                    // Only the first entry with the id is removed.
                    var removeItemIndex = FavAvatarList.FindIndex(x => x.Avatar == avatarId);
                    FavAvatarList.RemoveAt(removeItemIndex);
                }
            }
        }
        #endregion

        #region Event Handler - Add Avatar
        /// <summary>
        /// SearchTextBox_KeyUp.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void SearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release, including keys that do not change the text.
            PerformSearch(searchTextBox.Text);
        }

        /// <summary>
        /// AvatarTabControl_Selected.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">e.</param>
        private void AvatarTabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Clearing the text does not start a search, because searching runs only on KeyUp.
            searchTextBox.Text = string.Empty;
            // Marks that the user has picked a tab, which turns off the empty-favourites fallback
            // to Device.
            userSelectingTab = true;
            LoadSelectedAvatarType((sender as TabControlEx)?.SelectedTab);
        }

        /// <summary>
        /// Handles the Click event of CancelButton.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void CancelButton_Click(object sender, EventArgs e)
        {
            // Closes without filling Result.
            CloseDialogBox();
        }

        /// <summary>
        /// Handles the Click event of AddAvatarButton.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void AddAvatarButton_Click(object sender, EventArgs e)
        {
            // Nothing happens until a tile has been selected.
            if (SelectedAvatarTile != null)
            {
                AddAvatar(SelectedAvatarTile);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container when present, then lets the base class
            // dispose the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddAvatarDialog));
            this.selectedAvatarInfoPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.addAvatarButton = new System.Windows.Forms.Button();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.avatarName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.searchLabel = new System.Windows.Forms.Label();
            this.avatarTabControl = new GarneVik.CustomControls.TabControlEx();
            this.tabPageFavourites = new System.Windows.Forms.TabPage();
            this.tabPageDevice = new System.Windows.Forms.TabPage();
            this.tabPageLoad = new System.Windows.Forms.TabPage();
            this.tabPageApplication = new System.Windows.Forms.TabPage();
            this.tabPageCustom = new System.Windows.Forms.TabPage();
            this.selectedAvatarInfoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.avatarTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // selectedAvatarInfoPanel
            // 
            this.selectedAvatarInfoPanel.Controls.Add(this.cancelButton);
            this.selectedAvatarInfoPanel.Controls.Add(this.addAvatarButton);
            this.selectedAvatarInfoPanel.Controls.Add(this.descriptionLabel);
            this.selectedAvatarInfoPanel.Controls.Add(this.titleLabel);
            this.selectedAvatarInfoPanel.Controls.Add(this.label1);
            this.selectedAvatarInfoPanel.Controls.Add(this.avatarName);
            this.selectedAvatarInfoPanel.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.selectedAvatarInfoPanel, "selectedAvatarInfoPanel");
            this.selectedAvatarInfoPanel.Name = "selectedAvatarInfoPanel";
            // 
            // cancelButton
            // 
            this.cancelButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // addAvatarButton
            // 
            this.addAvatarButton.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.addAvatarButton, "addAvatarButton");
            this.addAvatarButton.Name = "addAvatarButton";
            this.addAvatarButton.UseVisualStyleBackColor = true;
            this.addAvatarButton.Click += new System.EventHandler(this.AddAvatarButton_Click);
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.titleLabel.Name = "titleLabel";
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // avatarName
            // 
            this.avatarName.AutoEllipsis = true;            
            this.avatarName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.avatarName, "avatarName");
            this.avatarName.Name = "avatarName";
            this.avatarName.UseMnemonic = false;            
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // searchTextBox
            // 
            this.searchTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.searchTextBox.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.searchTextBox, "searchTextBox");
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SearchTextBox_KeyUp);
            // 
            // searchLabel
            // 
            this.searchLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.searchLabel, "searchLabel");
            this.searchLabel.Name = "searchLabel";
            // 
            // avatarTabControl
            // 
            this.avatarTabControl.Controls.Add(this.tabPageFavourites);
            this.avatarTabControl.Controls.Add(this.tabPageDevice);
            this.avatarTabControl.Controls.Add(this.tabPageLoad);
            this.avatarTabControl.Controls.Add(this.tabPageApplication);
            this.avatarTabControl.Controls.Add(this.tabPageCustom);
            resources.ApplyResources(this.avatarTabControl, "avatarTabControl");
            this.avatarTabControl.Name = "avatarTabControl";
            this.avatarTabControl.SelectedIndex = 0;
            this.avatarTabControl.SelectedTabBackColor = System.Drawing.Color.White;
            this.avatarTabControl.SelectedTabFont = new System.Drawing.Font("Arial", 14F, ((System.Drawing.FontStyle)(((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline)))), System.Drawing.GraphicsUnit.Pixel);
            this.avatarTabControl.SelectedTabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.avatarTabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.avatarTabControl.TabFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.avatarTabControl.TabForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.avatarTabControl.TabHeaderBackColor = System.Drawing.Color.White;
            this.avatarTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.AvatarTabControl_Selected);
            // 
            // tabPageFavourites
            // 
            this.tabPageFavourites.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            resources.ApplyResources(this.tabPageFavourites, "tabPageFavourites");
            this.tabPageFavourites.Name = "tabPageFavourites";
            this.tabPageFavourites.Tag = "Favourites";
            // 
            // tabPageDevice
            // 
            this.tabPageDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            resources.ApplyResources(this.tabPageDevice, "tabPageDevice");
            this.tabPageDevice.Name = "tabPageDevice";
            this.tabPageDevice.Tag = "Device";
            // 
            // tabPageLoad
            // 
            this.tabPageLoad.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            resources.ApplyResources(this.tabPageLoad, "tabPageLoad");
            this.tabPageLoad.Name = "tabPageLoad";
            this.tabPageLoad.Tag = "Load";
            // 
            // tabPageApplication
            // 
            this.tabPageApplication.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            resources.ApplyResources(this.tabPageApplication, "tabPageApplication");
            this.tabPageApplication.Name = "tabPageApplication";
            this.tabPageApplication.Tag = "Application";
            // 
            // tabPageCustom
            // 
            this.tabPageCustom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            resources.ApplyResources(this.tabPageCustom, "tabPageCustom");
            this.tabPageCustom.Name = "tabPageCustom";
            this.tabPageCustom.Tag = "CUSTOM";
            // 
            // AddAvatarDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.avatarTabControl);
            this.Controls.Add(this.searchLabel);
            this.Controls.Add(this.searchTextBox);
            this.Controls.Add(this.selectedAvatarInfoPanel);
            this.DoubleBuffered = true;
            this.Name = "AddAvatarDialog";
            resources.ApplyResources(this, "$this");
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.valueOf;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.valueOf;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.valueOf;
            this.selectedAvatarInfoPanel.ResumeLayout(false);
            this.selectedAvatarInfoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.avatarTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
