/*
 * Maps framework model objects to the Trials types. A product conversion calls the series
 * conversion for each series, which calls the step conversion for each step. Trials are reduced to
 * a whole number of days remaining.
 */
using System.Linq;
using Bentley.Connect.Client.Trials;

public static class TrialProviderExtensions
{
    public static ProductGettingStarted Convert(this Bentley.Connect.Client.Framework.Model.ProductGettingStarted input)
    {
        ProductGettingStarted output = new ProductGettingStarted();
        output.GprID = input.GprID;
        output.ProductName = input.ProductName;
        // Builds a new list, so the output does not share the input's collection.
        output.Series = input.Series.Select(s => s.Convert()).ToList();

        return output;
    }

    public static GettingStartedSeries Convert(this Bentley.Connect.Client.Framework.Model.GettingStartedSeries input)
    {
        GettingStartedSeries output = new GettingStartedSeries();
        output.Name = input.Name;
        output.Series = input.Series;
        output.Steps = input.Steps.Select(s => s.Convert()).ToList();

        return output;
    }

    public static GettingStartedStep Convert(this Bentley.Connect.Client.Framework.Model.GettingStartedStep input)
    {
        GettingStartedStep output = new GettingStartedStep();
        output.Finished = input.Finished;
        output.Name = input.Name;
        // The source's Step number becomes Order.
        output.Order = input.Step;
        output.Url = input.Url;

        return output;
    }

    public static Bentley.Connect.Client.Trials.ProductTrial Convert(this Bentley.Connect.Client.Framework.Model.TrialProduct input)
    {
        ProductTrial output = new ProductTrial();
        // Days truncates toward zero and uses local time: 10 days 5 hours left gives 10, and 23
        // hours gives 0.
        int days = input.Expires.Subtract(System.DateTime.Now).Days;
        // An expired trial would otherwise give a negative count, for example -3, which is clamped
        // to 0.
        if (days < 0) days = 0;

        output.ProductName = input.ProductName;
        output.GprID = input.ProductID;
        output.DaysRemaining = days;
        return output;
    }
}
