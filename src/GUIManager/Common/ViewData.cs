/*
 * Pairs a view identifier with its GUIGraphicalService, both set once in the constructor and
 * exposed through getter-only properties.
 */
using GUIManager.Services;

namespace GUIManager.Common
{
    public class ViewData
    {
        public ViewData(string viewId, GUIGraphicalService graphicalService)
        {
            id = viewId;
            this.graphicalService = graphicalService;
        }
        public string Id { get { return id; } }
        public GUIGraphicalService GraphicalService { get { return graphicalService; } }
        
        private string id;
        private GUIGraphicalService graphicalService;
    }
}
