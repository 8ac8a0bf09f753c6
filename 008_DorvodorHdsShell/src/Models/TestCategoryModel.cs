/*
 * Groups tests under one category. It copies the category's description at construction and copies
 * the tests into its own observable collection, so later changes to the source sequence do not
 * reach Tests. ModuleInitialized is a plain flag that raises no change notification.
 */
namespace Dorvodor.Hds.Shell.Models
{
    using GalaSoft.MvvmLight;
    using Dorvodor.Xvds;
    using System;
    using System.Collections.ObjectModel;


    public class TestCategoryModel : ObservableObject
    {
        #region Fields

        private String _description;
        private IXvdsCategory _category;
        private ObservableCollection<TestModel> _tests;
        private bool _moduleInitialized;

        #endregion Fields

        public TestCategoryModel(IXvdsCategory category, System.Collections.Generic.IEnumerable<TestModel> tests)
        {
            _category = category;
            _description = category.Description;
            _tests = new ObservableCollection<TestModel>(tests);
        }

        #region Properties

        public String Description => _description;
        public IXvdsCategory Category => _category;
        public ObservableCollection<TestModel> Tests => _tests;

        public bool ModuleInitialized
        {
            get { return _moduleInitialized; }
            set { _moduleInitialized = value; }
        }

        #endregion Properties
    }
}
