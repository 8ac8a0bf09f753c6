/*
 * Defines request objects for vehicle qualifier and vehicle configuration lookups, each fixed at
 * construction through privately set properties. The qualifier request has three constructors.
 * Each one fills a different pair of its four properties and leaves the other two at their types'
 * defaults.
 */
using Renrizo.Sdk.DataServices.RepairConnect.Models;
using Renrizo.Sdk.DataServices.RepairConnect.Entities;
using Newtonsoft.Json;

namespace Renrizo.Sdk.DataServices.RepairConnect
{
    public class M1VehicleQualifiersRequest
    {
        /// <summary>
        /// Leaves M1VehicleId and Qualifier unset, so they keep their default values.
        /// </summary>
        public M1VehicleQualifiersRequest(CommercialVehicleQualifiersModel qualifiersModel, Countries country)
        {
            QualifiersModel = qualifiersModel;
            Country = country;

        }

        /// <summary>
        /// No argument supplies Country here, so it keeps its type's default value rather than a
        /// chosen country.
        /// </summary>
        public M1VehicleQualifiersRequest(string m1VehicleId, CommercialVehicleQualifiers qualifier)
        {
            M1VehicleId = m1VehicleId;
            Qualifier = qualifier;

        }

        public M1VehicleQualifiersRequest(Countries country, CommercialVehicleQualifiers qualifier)
        {
            Country = country;
            Qualifier = qualifier;

        }

        // Properties
        public CommercialVehicleQualifiersModel QualifiersModel {get; private set;}

        public Countries Country {get; private set;}

        public string M1VehicleId {get; private set;}

        public CommercialVehicleQualifiers Qualifier {get; private set;}


    }

    public class M1VehicleConfigRequest
    {
        /// <summary>
        /// Takes all five values in one constructor, so every property is set; none is checked for
        /// null or validity.
        /// </summary>
        public M1VehicleConfigRequest(string applicationAccessId, string vin, Countries country, VehicleConfigSources source, VehicleConfigTargets target)
        {
            ApplicationAccessId = applicationAccessId;
            Vin = vin;
            Country = country;
            Source = source;
            Target = target;
        }

        // Properties
        public string ApplicationAccessId {get; private set;}

        public string Vin {get; private set;}

        public Countries Country {get; private set;}

        public VehicleConfigSources Source {get; private set;}

        public VehicleConfigTargets Target {get; private set;}
    }
}
