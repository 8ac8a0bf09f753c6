/*
 * Keeps named categories of datapoints in an XML file under the common application data folder,
 * held in memory as one static document. The constructor loads that file, or starts an empty
 * CustomCategories root when it is absent. Save, Delete and lookups then work on the shared
 * document, and each change is written to disk at once. Saved categories are rebuilt as live
 * datapoints by matching each stored module short name against the client's modules. Because the
 * fields are static, constructing another instance reloads the document for every instance.
 */
using Dorvodor.Xvds;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Models;
using Dorvodor.Hds.Shell.Models;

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

        public CustomCategoryService(IXvdsClient xvdsClient)
        {
            _xvdsClient = xvdsClient;
            strCustomCategoriesFilePath = Path.Combine(Paths.CommonApplicationData, CustomCategoriesFile);
            objXMLDoc = new XmlDocument();
            if (File.Exists(strCustomCategoriesFilePath))
            {
                objXMLDoc.Load(strCustomCategoriesFilePath);
                objRootNode = objXMLDoc.DocumentElement;
            }
            else
            {
                // The new root exists only in memory until the first Write.
                objRootNode = (XmlElement)objXMLDoc.AppendChild(objXMLDoc.CreateElement("CustomCategories"));
            }
        }

        public bool Exists(string categoryName)
        {
            return Find(categoryName) != null;
        }

        /// <summary>
        /// Builds each saved category from the connected modules; a datapoint whose module is not connected is left out.
        /// </summary>
        public List<CategoryModel> GetSavedCategories(Action<object> dataPointStateChangedAction)
        {
            var categories = new List<CategoryModel>();
            foreach (XmlElement categoryNode in objRootNode.SelectNodes("Category"))
            {
                var category = new CategoryModel(categoryNode.GetAttribute("Name"));
                foreach (XmlElement datapointNode in categoryNode.SelectNodes("Datapoint"))
                {
                    // A stored entry matches the first module whose ShortName equals its Module
                    // attribute.
                    var module = _xvdsClient.Modules.FirstOrDefault(m => m.ShortName == datapointNode.GetAttribute("Module"));
                    if (module == null) continue;
                    // uint.Parse throws if the Id attribute is not a valid unsigned number.
                    var datapoint = module.CreateDatapoint(uint.Parse(datapointNode.GetAttribute("Id")));
                    datapoint.UpdateDescriptions();
                    // The selection flag is dropped, so the callback gets only the datapoint.
                    category.Datapoints.Add(new DatapointModel(datapoint, (d, selected) => dataPointStateChangedAction?.Invoke(d)));
                }
                // A category is still returned even when none of its modules are connected,
                // leaving it with no datapoints.
                categories.Add(category);
            }
            return categories;
        }

        /// <summary>
        /// Saves the category's datapoints under its name, replacing a category of that name.
        /// </summary>
        public void Save(CategoryModel categoryModel)
        {
            // Removing the old node first keeps one node per name. The replacement is appended, so
            // a re-saved category moves to the end of the list.
            Delete(categoryModel);
            var categoryNode = (XmlElement)objRootNode.AppendChild(objXMLDoc.CreateElement("Category"));
            categoryNode.SetAttribute("Name", categoryModel.CategoryName);
            // Entries with no live datapoint are skipped, because their module short name cannot
            // be read.
            foreach (var datapoint in categoryModel.Datapoints.Where(d => d.Datapoint != null))
            {
                var datapointNode = (XmlElement)categoryNode.AppendChild(objXMLDoc.CreateElement("Datapoint"));
                datapointNode.SetAttribute("Module", datapoint.Datapoint.Module.ShortName);
                datapointNode.SetAttribute("Id", datapoint.Id.ToString());
            }
            Write();
        }

        public void Delete(CategoryModel categoryModel)
        {
            var categoryNode = Find(categoryModel.CategoryName);
            if (categoryNode != null)
            {
                objRootNode.RemoveChild(categoryNode);
                Write();
            }
        }

        private XmlElement Find(string categoryName)
        {
            // Names are compared with exact, case-sensitive string equality, and the first match
            // wins.
            return objRootNode.SelectNodes("Category").Cast<XmlElement>().FirstOrDefault(c => c.GetAttribute("Name") == categoryName);
        }

        private static void Write()
        {
            // This creates the folder if it does not exist yet, so the first save cannot fail on a
            // missing directory.
            Directory.CreateDirectory(Path.GetDirectoryName(strCustomCategoriesFilePath));
            objXMLDoc.Save(strCustomCategoriesFilePath);
        }
    }
}
