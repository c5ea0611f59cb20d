/// <summary>
/// Kinds of ad that AdsButtonObservable asks AdsYomob to show.
/// </summary>
public enum AdsType
{
    earnDiamond, end, relive, rotateAgain, upgrade
}

public enum AdsResult
{
    newRound, Error, Rewarded, Skip
}

public enum AdsState
{
    Opened, Started, Closed
}
