/*
 * Event data carrying one CategoryModel, set by the constructor through a private setter, so
 * handlers cannot replace it.
 */
using Dorvodor.Hds.Shell.Models;
using System;

namespace Dorvodor.Hds.Shell.Entities
{
    public class CategoryModelEventArgs : EventArgs
    {
        private CategoryModel category;
        public CategoryModelEventArgs(CategoryModel category) { this.Category = category; }
        public CategoryModel Category { get { return this.category; } private set { this.category = value; } }
    }
}
