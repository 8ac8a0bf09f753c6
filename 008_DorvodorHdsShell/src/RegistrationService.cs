/*
 * Declares two fleet service classes, each with the same registration-check endpoint constant and
 * a fixed verification grace period of 14.
 */
using System.Windows;
using Dorvodor.Hds.Shell.Entities;
using Dorvodor.Hds.Shell.Models;
using Dorvodor.Hds.Shell.Properties;
using Dorvodor.Hds.Shell.Services;

class CylatoFleetService : IFleetService {
    const string CheckRegistration = "https://fleet-portal.example/main/validate_seat.php";

    public int VerificationGracePeriod {
        get { return 14; }
    }
}

class CylatoFleetServiceSecondary : IFleetService {
    const string CheckRegistration = "https://fleet-portal.example/main/validate_seat.php";

    public int VerificationGracePeriod {
        get { return 14; }
    }
}
