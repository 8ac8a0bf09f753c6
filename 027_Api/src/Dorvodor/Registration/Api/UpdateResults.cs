/*
 * Pairs an UpdateResultCode with the installers that were found; a null list passed to the
 * constructor becomes an empty one.
 */
using Dorvodor.Registration.Api.Model;
using System.Collections.Generic;

namespace Dorvodor.Registration.Api
{
    public class UpdateResults
    {
        private UpdateResultCode resultCode;

        private List<Installer> installers;

        public UpdateResults(UpdateResultCode resultCode, List<Installer> installers)
        {
            ResultCode = resultCode;
            Installers = installers ?? new List<Installer>();
        }

        public UpdateResultCode ResultCode { get; private set; }

        public List<Installer> Installers { get; private set; }

        /// <summary>
        /// Upgrade and Update return the first installer whose IsUpgrade is true or false
        /// respectively. They return the default value when none matches, as List.Find does.
        /// </summary>
        public Installer Upgrade => Installers.Find(i => i.IsUpgrade);

        public Installer Update => Installers.Find(i => !i.IsUpgrade);
    }
}
