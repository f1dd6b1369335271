/*
 * Declares a class whose only member is a constant string whose value matches its name,
 * GetDocumentation.
 */
namespace CommonDomainTechnoInterfaces.CommonDomain
{
    public class CommonDomainServices
    {
        #region Services

        #region Documentation

        public const string GetDocumentation = "GetDocumentation";

        #endregion

        #endregion
    }
}
