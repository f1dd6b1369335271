/*
 * The dialog binds a fixed set of parameter controls to descriptions obtained from its presenter,
 * and then asks the presenter to read and refresh the parameter values. SetUserData should run
 * before BuildLayout, because it stores the owner id that BuildLayout sends with the
 * GET_PARAMETERS request. The dictionary filled in the constructor is the state the two steps
 * share: it routes each returned parameter code to its control. A control whose code is missing
 * from the presenter's list keeps whatever settings the designer gave it.
 */
namespace DtmCommonPanels.Dialogs
{
    using System.Collections.Generic;

    using DtmCommonPanels.Common;

    using DtmCommonShared.Common;

    using GUILibraryInterfaces.UIPresenter;

    /// <summary>
    ///     Организует работу диалога с графическим интерфейсомм
    /// </summary>
    public partial class TouConfigurationDialog : DtmCommonDialog
    {
        #region Fields

        /// <summary>
        ///     Словарь настроек на контроллах
        /// </summary>
        private Dictionary<string, DtmParameterUserControl> userControlsCollection;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Конструктор
        /// </summary>
        public TouConfigurationDialog()
        {
            this.InitializeComponent();

            // Keys are parameter codes and values are the designer controls that display them. Add
            // throws on a duplicate key, so each code may be listed only once, and only the codes
            // listed here can ever be bound.
            this.userControlsCollection = new Dictionary<string, DtmParameterUserControl>();

            this.userControlsCollection.Add("D545", dtmParameterActiveEngeryCh1);
            this.userControlsCollection.Add("D547", dtmParameterReactiveEngeryCh1);
            this.userControlsCollection.Add("D324", dtmRecordingCh1);
            this.userControlsCollection.Add("D546", dtmParameterActiveEngeryCh2);
            this.userControlsCollection.Add("D548", dtmParameterReactiveEngeryCh2);
            this.userControlsCollection.Add("D325", dtmRecordingCh2);
            this.userControlsCollection.Add("D551", dtmParameterActiveEngeryCh3);
            this.userControlsCollection.Add("D555", dtmParameterReactiveEngeryCh3);
            this.userControlsCollection.Add("D232", dtmRecordingCh3);
            this.userControlsCollection.Add("D552", dtmParameterActiveEngeryCh4);
            this.userControlsCollection.Add("D556", dtmParameterReactiveEngeryCh4);
            this.userControlsCollection.Add("D233", dtmRecordingCh4);
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Построить макет
        /// </summary>
        /// <param name="context">Template context Additional Information</param>
        public override void BuildLayout(string context)
        {
            // The as cast yields null if the presenter returns anything other than a
            // List<ParameterControlInfo>. In that case binding is skipped, but the layout is still
            // built and the values are still read.
            var paramsList =
                this.dtmCommonDialogPresenter.SendPerformActionRequest("GET_PARAMETERS", this.ownerId) as List<ParameterControlInfo>;
            if (paramsList != null)
            {
                foreach (ParameterControlInfo parameterControlInfo in paramsList)
                {
                    // Codes the dialog has no control for are ignored rather than treated as
                    // errors.
                    if (this.userControlsCollection.ContainsKey(parameterControlInfo.ParameterCode))
                    {
                        this.userControlsCollection[parameterControlInfo.ParameterCode].LinkedParameterFullPath =
                            parameterControlInfo.FullPath;
                        this.userControlsCollection[parameterControlInfo.ParameterCode].LinkedParameterName =
                            parameterControlInfo.ParameterCode;
                        this.userControlsCollection[parameterControlInfo.ParameterCode].ValueControlType =
                            parameterControlInfo.ValueControlType;
                    }
                }
            }

            // The base layout runs after binding, so the controls already carry their linked path,
            // name and value type when it runs.
            base.BuildLayout(context);

            // The values are requested only once the layout exists.
            this.dtmCommonDialogPresenter.SendPerformActionRequest("ReadAndUpdateParameters", null);

            /// Important!!! Устанавливаю признак успешного завершения операции
            this.Result[0] = string.Empty;
        }

        /// <summary>
        /// Возвращает вид соответствующий Id
        /// </summary>
        /// <param name="id">Id типа Presenter-а</param>
        /// <returns>UIPresenter</returns>
        public override HMIPresenter GetHMIPresenter(string id)
        {
            // The id is ignored, and the same presenter is returned for every id.
            return base.dtmCommonDialogPresenter;
        }

        /// <summary>
        /// Задание данных пользователя
        /// </summary>
        /// <param name="userData">данные пользователя</param>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            // If userData is null or empty, ownerId keeps its previous value.
            if ((userData != null) && (userData.Length >= 1))
            {
                // If the first element is not a string, ownerId becomes null.
                this.ownerId = userData[0] as string;
            }
        }

        #endregion
    }
}
