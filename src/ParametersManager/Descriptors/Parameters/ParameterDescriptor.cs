using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Descriptors.Parameters
{
    internal class ParameterDescriptor:   AttributeSetDescriptor, IParameterDescriptor

    {
        #region Instance variables
        /// <summary>The template  <see cref="IParameterDescriptor"/> previously assigned to <see cref="ParameterDescriptors"/> If null, this <see cref="IParameterDescriptor"/> does not have a template.
        /// </summary>

        private readonly ParameterDescriptor    template;

        /// <summary>The ownerOfStaticAttributes parametre.</summary>
        private IParameter           ownerOfStaticAttributes;

        /// <summary>True if parameter is persistent.</summary>
        private bool isPersistent  = true;
        #endregion

        #region Initialization
        /// <summary>Initializes a new instance of the <see cref="ParameterDescriptor"/> class.
        /// </summary>
        /// <param name="myId">My id.</param>
        /// <param name="myTemplate">My template.</param>
        public ParameterDescriptor(string myId, ParameterDescriptor myTemplate) : base(myId, myTemplate)
        {
             lock(this){
                this.template         = myTemplate;
             }
        }
        #endregion

        #region Public accessors
        /// <summary>Gets the <see cref="IParameterDescriptor"/>'s <see cref="template"/>. 
        /// </summary>
        /// <returns>The tempalte <see cref="IParameterDescriptor"/>.</returns>
        public IParameterDescriptor GetTemplate()
        {
            lock(this){
                return this.template;
            }
        }

        /// <summary>Gets the <see cref="IParameterDescriptor"/>'s <see cref="template"/>' id. </summary>
        /// <returns>The tempalte <see cref="IParameterDescriptor"/>' id.</returns>
        public string GetTemplateId()
        {
            string return_value = null;

            if(this.template != null){
                return_value    = this.template.Id;
            }
            return return_value;
        }

        /// <summary>Gets or sets the owner of static attributes.
        /// </summary>
        public IParameter OwnerOfStaticAttributes{
            set{
                 lock(this){
                    if (this.ownerOfStaticAttributes == null){
                        this.ownerOfStaticAttributes  = value;
                    }
                 }
            }
            get{
                lock(this){
                    return this.ownerOfStaticAttributes;
                }
            }
        }

        /// <summary>Gets or sets some boolean to know whether or not the parameter should be saved.
        /// </summary>
        public bool IsPersistent
        {
            get{
                return this.isPersistent;
            }

            set{
                this.isPersistent = value;
            }
        }
        #endregion
    }
}
