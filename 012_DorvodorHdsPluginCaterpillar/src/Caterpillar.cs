using System.Reflection;
using System.Windows.Controls;
using Dorvodor.Hds.Plugin.Base;
using Dorvodor.Hds.Plugin.Base.Entities;

namespace Dorvodor.Hds.Plugin.Caterpillar
{
	public class Caterpillar : PluginBase
	{
		public Caterpillar()
			: base()
		{
			CacheViewsByAssembly(Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// The screens reach the vehicle through the static Module class: hand it this plugin's module first.
		/// </summary>
		protected override UserControl CreateViewByFormId(FormId formId, string[] fields)
		{
			global::Dorvodor.Hds.Plugin.Caterpillar.Module.Current = Module;
			return base.CreateViewByFormId(formId, fields);
		}
	}
}
