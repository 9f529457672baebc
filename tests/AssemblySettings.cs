using Xunit;

// Tests open forms and share the registry and files: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
