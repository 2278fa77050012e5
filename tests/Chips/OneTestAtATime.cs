// The chips, pages, bags and preferences the tests build live in the program's singletons
// (AppPreferences.Instance, the StructureMap registries, the project config state), as in the
// program. Tests that build chips at the same time would share them, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
