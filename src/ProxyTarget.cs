/*
 * Pairs a target with the effect mask applied to it; constructing one starts ReferenceCount at 1.
 */
using UnityEngine;

public struct ProxyTarget {
	public Targetable	Targetable;
    public int          EffectMask;
	public int  		ReferenceCount;

	public ProxyTarget( Targetable a_targetable , int a_effectMask ) {
		Targetable = a_targetable;
        EffectMask = a_effectMask;
		ReferenceCount = 1;
	}
}
