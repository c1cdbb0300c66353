/*
 * Contract with one method that returns an ungrouped data source as a non-generic IList.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;


namespace PelveNix.Mobile.Core.ViewModel
{
    public interface IGroupingViewModel
    {
        IList GetUngroupedDataSource();
    }
}
