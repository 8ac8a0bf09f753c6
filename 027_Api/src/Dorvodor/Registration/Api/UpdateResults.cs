using Dorvodor.Registration.Api.Model;
using System.Collections.Generic;

namespace Dorvodor.Registration.Api
{
    public class UpdateResults
    {
        private UpdateResultCode resultCode;

        private List<Installer> installers;

        public UpdateResultCode ResultCode { get; private set; }

        public List<Installer> Installers { get; private set; }

        public Installer Upgrade { get; }

        public Installer Update { get; }
    }
}
