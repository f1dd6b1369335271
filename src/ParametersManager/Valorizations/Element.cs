/*
 * Element keeps an id and a link to a parent element, and some values are looked up through the
 * chain of parents. IsRootUpdated and PMId are read from the parent, so the value that counts
 * belongs to the topmost element. Path and GetChild give empty results here, and subclasses can
 * override them.
 */
namespace ParametersManager.Valorizations
{
    public class Element : IElement
    {
        #region  Properties

        public bool IsRootUpdated 
        { 
            get 
            { 
                // While a parent is set, the flag comes from the top of the chain, so a value set
                // on a child is ignored until its parent is cleared.
                if (this.parent != null)
                {
                    return this.Parent.IsRootUpdated;
                }

                return this.isRootUpdated;
            }
            set
            {
                this.isRootUpdated = value;
            }
        }

        #region private

        #region fields

        private readonly string id = string.Empty;
        #endregion

        private IElement parent;
        private bool isRootUpdated;

        #endregion Properties
        #endregion

        public Element(string myId)
        {
            this.id = myId;
        }

        #region public properties
        public string Id
        {
            get
            {
                lock (this.id)
                {
                    return this.id;
                }
            }
        }

        public virtual IElement GetChild(string childPath) { return null; }

        public string Path
        {
            // Path is worked out again on every read by calling UpdatePathes.
            get { return this.UpdatePathes(); }
        }

        public virtual string PMId
        {
            // A parent must be assigned before this is read, and the setter here stores nothing.
            get { lock (this) { return this.parent.PMId; } }

            set
            {
            }
        }
        #endregion public properties

        public virtual string UpdatePathes() { return string.Empty; }

        public virtual IElement Parent
        {
            get
            {
                // Parent and PMId both lock on this element.
                lock (this) { return this.parent; }
            }
            set
            {
                lock (this) { this.parent = value; }
            }
        }
    }
}
