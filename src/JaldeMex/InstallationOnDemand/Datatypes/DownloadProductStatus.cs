/*
 * Reports one product download's outcome: resulting URI, success flag and error message.
 */
using System;

namespace JaldeMex.InstallationOnDemand.Datatypes
{
    public class DownloadProductStatus
    {
        public Uri DownloadedProductUri { get; set; }
        public bool DownloadSuccessful { get; set; }
        public string ErrorMessage { get; set; }
    }
}
