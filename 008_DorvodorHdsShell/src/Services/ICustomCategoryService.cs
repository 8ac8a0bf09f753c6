/*
 * Saves and deletes user-defined categories, checks whether a name is taken, and loads the saved
 * ones.
 */
using System;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Models;

namespace Dorvodor.Hds.Shell.Services
{
  public interface ICustomCategoryService
  {
    void Delete(CategoryModel categoryModel);
    bool Exists(string categoryName);
    List<CategoryModel> GetSavedCategories(Action<object> dataPointStateChangedAction);
    void Save(CategoryModel categoryModel);
  }
}
