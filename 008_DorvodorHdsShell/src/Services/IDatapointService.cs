/*
 * Starts and stops data-point subscriptions at several scopes. A caller can target one point, a
 * whole module, one category of a module, or an explicit list for a module, plus a separate
 * recording set. Each subscribe form has an unsubscribe form with the same arguments, and one
 * extra unsubscribe form takes only a module.
 */
using System.Collections;
using System.Collections.Generic;
using Dorvodor.Hds.Shell.Helper;
using Dorvodor.Hds.Common.UnitConversion;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Services
{
  public interface IDatapointService
  {
    void SubscribeRecordingDatapoints(IList<IXvdsDatapoint> datapoints);
    /// <summary>
    /// Takes no argument, so the recording set is released as a whole rather than point by point.
    /// </summary>
    void UnsubscribeRecordingDatapoints();

    void SubscribeDatapoint(IXvdsDatapoint datapoint);
    void UnsubscribeDatapoint(IXvdsDatapoint datapoint);

    void SubscribeDatapoints(ModuleModel moduleModel);
    void SubscribeDatapoints(ModuleModel moduleModel, CategoryModel categoryModel);
    void SubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints);

    void UnsubscribeDatapoints(ModuleModel moduleModel);
    void UnsubscribeDatapoints(ModuleModel moduleModel, CategoryModel categoryModel);
    void UnsubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints);
    void UnsubscribeDatapoints(IXvdsModule module);
  }
}
