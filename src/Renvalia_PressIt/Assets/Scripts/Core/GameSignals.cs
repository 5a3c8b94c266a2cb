/*
 * Declares signal types for the Supyrb Signals hub; the generic ones carry a collectable item or a
 * float.
 */
using Supyrb;

public class DayCompleteSignal : Signal
{
}

public class NextDayButtonPressSignal : Signal
{
}

public class CollectableInShredderSignal : Signal
{
}

public class PressCubiesSignal : Signal<ICollectable>
{
}

public class PressPulseSignal : Signal<float>
{
}

public class CollectableAddedSignal : Signal<float>
{
}
