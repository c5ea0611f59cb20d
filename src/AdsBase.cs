/*
 * Base for ad providers. Subclasses report readiness and a stream of show results. State changes
 * pushed into stateSubject reach callers read-only through ShowStateAsObservable.
 */
using UnityEngine;
using UniRx;

public abstract class AdsBase : MonoBehaviour
{
    public int weight;
    abstract public bool IsReady();
    abstract public IObservable<AdsResult> ShowResultAsObservable();

    protected Subject<AdsResult> resultSubject = new Subject<AdsResult>();
    protected Subject<AdsState> stateSubject = new Subject<AdsState>();

    public IObservable<AdsState> ShowStateAsObservable()
    {
        return stateSubject.AsObservable<AdsState>();
    }

}
