/*
 * Loads every recorded diagnostic session from the local database once, when the filter is
 * constructed, and wraps each one as a summary model with VIN, customer and vehicle items. A
 * free-text search then narrows that fixed list. Each search replaces
 * FilteredVehicleHistorySessions, and a blank search puts the full list back. Sessions recorded
 * after construction only appear in a new instance.
 */
using Newtonsoft.Json;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Hds.Shell.Models.VehicleHistory;
using Dorvodor.Hds.Shell.Services;
using Dorvodor.Hds.VehicleHistoryApi.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

internal class VehicleHistorySessionFilter
{
    // Fields
    private readonly VehicleHistorySessionSummaryModelComparer _vehicleHistorySessionSummaryModelComparer = new VehicleHistorySessionSummaryModelComparer();
    /// <summary>
    /// The full snapshot is never changed after construction, because FindAll always builds a new
    /// list.
    /// </summary>
    private readonly List<VehicleHistorySessionSummaryModel> _allVehicleHistorySessions;
    private List<VehicleHistorySessionSummaryModel> _filteredVehicleHistorySessions;

    // Properties
    public List<VehicleHistorySessionSummaryModel> FilteredVehicleHistorySessions
    {
        get => _filteredVehicleHistorySessions;
        private set
        {
            _filteredVehicleHistorySessions = value;
        }
    }

    // Constructors
    public VehicleHistorySessionFilter()
    {
        _allVehicleHistorySessions = GetAllVehicleHistorySessions();
        // Until the first search, the filtered list and the full list are the same list object, so
        // a change to one shows in the other.
        _filteredVehicleHistorySessions = _allVehicleHistorySessions;
    }

    // Methods
    internal void SearchAndFilterVehicleListBySearchString(string searchString)
    {
        // Null, empty and whitespace-only searches all reset to the full list without building a
        // regex.
        if (string.IsNullOrWhiteSpace(searchString))
        {
            FilteredVehicleHistorySessions = _allVehicleHistorySessions;
            return;
        }

        // Only spaces split tokens, and empty entries are dropped, so "  ABC   123 " gives ["ABC",
        // "123"]. A tab stays inside a token.
        string[] array = searchString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        var tokens = new List<string>(array.Length);

        for (int i = 0; i < array.Length; i++)
        {
            // Escaping makes each token match literally, so "1.5" matches only a real dot and not
            // any character.
            var regexPattern = Regex.Escape(array[i]);
            tokens.Add(regexPattern);
        }

        // A session is kept when any of its items contains any token, ignoring case. Tokens
        // therefore combine as OR: "ford 123" keeps sessions that match either word.
        FilteredVehicleHistorySessions = _allVehicleHistorySessions.FindAll(vehicleHistory => vehicleHistory.GetVehicleHistorySessionSummaryItems().Any(vehicleHistorySessionSummaryItem
            => tokens.Any(token => Regex.IsMatch(vehicleHistorySessionSummaryItem.Value, token, RegexOptions.Singleline | RegexOptions.IgnoreCase))));
    }

    private List<VehicleHistorySessionSummaryModel> GetAllVehicleHistorySessions()
    {
        // The whole session table is read synchronously inside the constructor.
        List<Session> databaseSessions = DB.Sessions.GetList();
        List<VehicleHistorySessionSummaryModel> vehicleHistorySessionSummaryModelList = new List<VehicleHistorySessionSummaryModel>();

        foreach (var dbSession in databaseSessions)
        {
            // Only the VIN and Customer items carry a filter category. The Vehicle item gets null.
            vehicleHistorySessionSummaryModelList.Add(new VehicleHistorySessionSummaryModel(new VehicleHistorySessionSummaryItem[]
            {
                new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.VIN, dbSession.SessionId.Vin, VehicleHistoryFilterBy.VIN, $"Filter by {VehicleHistoryFilterBy.VIN}: {dbSession.SessionId.Vin}"),
                new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.Customer, dbSession.CompanyName, VehicleHistoryFilterBy.Customer, $"Filter by {VehicleHistoryFilterBy.Customer}: {dbSession.CompanyName}"),
                new VehicleHistorySessionSummaryItem(Constants.VehicleHistorySessionSummaryItemId.Vehicle, dbSession.VehicleName, null, dbSession.VehicleName),
            })
            {
                // SessionId is stored as the string form of the database session id.
                SessionId = dbSession.SessionId.ToString()
            });
        }

        return vehicleHistorySessionSummaryModelList;
    }
}
