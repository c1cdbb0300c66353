using Xunit;

// The app keeps its state in statics (App, SimpleIoc, Messenger): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
