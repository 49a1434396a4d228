/// <summary>
/// Chooses which of two conflicting saved-game snapshots is kept.
/// </summary>
public delegate GP_Snapshot ConflictResolver(GP_Snapshot snapCloudData, GP_Snapshot snapLocalData);
