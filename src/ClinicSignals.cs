/*
 * Declares the clinic's StrangeIoC signals; each type argument list is the payload, such as an
 * item id plus a show flag for tips.
 */
using strange.extensions.signal.impl;

public class ClinicTipsSignal : Signal<GameClinicItemId, bool>
{

}

public class ClinicHandSignal : Signal<bool>
{

}

public class ClinicResetAnim : Signal<bool>
{

}

public class ClinicPlayAnim : Signal<GameClinicItemId>
{

}

public class ClinicItemDragSingal : Signal<bool>
{

}

public class ClinicPlayWinAnim : Signal
{

}

public class ClinicItemComplete : Signal
{
}
