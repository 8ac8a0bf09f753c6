/*
 * Wraps one IM1Response together with an optional description and exception. Success reads the
 * response's WasSuccessful flag, so a result built without a response counts as failed.
 */
namespace Dorvodor.Hds.Shell.Entities
{
    using System;
    using Renrizo.Sdk.DataServices;

    public class M1Result
    {
        #region Fields
        private string _description;
        private Exception _exception;
        private IM1Response _response;
        #endregion Fields

        public M1Result() { }

        public M1Result(IM1Response response)
        {
            _response = response;
        }

        #region Properties
        public string Description
        {
            get => _description;
            set => _description = value;
        }
        public Exception Exception
        {
            get => _exception;
            set => _exception = value;
        }

        public IM1Response Response
        {
            get => _response;
            protected set => _response = value;
        }

        /// <summary>
        /// A null Response and a WasSuccessful that is not true both give false.
        /// </summary>
        public bool Success { get { return (Response?.WasSuccessful == true); } }
        #endregion Properties
    }
}
