namespace Bentley.Licensing.ServiceUI.ViewModel {
    /// <summary>Answer to a sign-in prompt.</summary>
    public enum SignInSelection {
        SignIn,
        Cancel
    }

    /// <summary>Answer to a not-entitled prompt.</summary>
    public enum NotEntitledSelection {
        SignIn,
        Cancel
    }

    /// <summary>Answer to a sign-in reminder.</summary>
    public enum SignInNagSelection {
        SignIn,
        Later
    }

    /// <summary>Answer to a plain dialog: its OK button, its option button, a checkout, or a focus request.</summary>
    public enum DialogSelection {
        Ok,
        Option,
        Checkout,
        Focus
    }

    /// <summary>Whether the user accepted or refused use beyond the licences bought.</summary>
    public enum LicenseOverageStatus {
        Acknowledged,
        Rejected
    }
}
