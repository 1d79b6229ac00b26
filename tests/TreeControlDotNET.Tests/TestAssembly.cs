// WinForms controls are made and used on the test thread, one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
