using Dorvodor.Xvds;
using System.Xml;

namespace Dorvodor.Hds.Shell.Services
{
    /// <summary>
    /// Loads and saves "custom" category information.  
    /// </summary>
    internal class CustomCategoryService : ICustomCategoryService
    {
        private const string CustomCategoriesFile = "CustomCategories.xml";

        private static string strCustomCategoriesFilePath;

        private static XmlDocument objXMLDoc = null;

        private static XmlElement objRootNode = null;

        private readonly IXvdsClient _xvdsClient;
    }
}
