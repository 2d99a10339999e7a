/*
 * Signals for the cover shoot flow; CSCreateStarSignal carries a star count, a total value and a
 * callback that receives each star's share.
 */
using strange.extensions.signal.impl;
using System;

public class CSCoverShowSingal : Signal<bool>
{

}

public class CSStartSelectedSingal : Signal<int>
{

}

public class CSRetrySingal : Signal
{

}
public class CSCreateStarSignal : Signal<int, int, Action<int>>
{

}
