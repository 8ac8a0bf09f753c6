/*
 * Bundles a category model, a group name and the datapoint models listed under that group.
 */
using System.Collections.Generic;
using Dorvodor.Hds.Common.Models;
using DatapointModel = Dorvodor.Hds.Common.Models.DatapointModel;
using Dorvodor.Hds.Shell.Models;

class CategoryDatapointGroup
{
	public CategoryModel Category { get; set; }

	public string GroupName { get; set; }

	public IList<DatapointModel> Datapoints { get; set; }
}
