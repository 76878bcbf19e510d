namespace Encodings
{
    /// <summary>Six values kept together while one list is sorted and split back into several.</summary>
    public sealed class EdgeRecord<T1, T2, T3, T4, T5, T6>
    {
        public EdgeRecord(T1 item1, T2 item2, T3 item3, T4 item4, T5 item5, T6 item6)
        {
            Item1 = item1;
            Item2 = item2;
            Item3 = item3;
            Item4 = item4;
            Item5 = item5;
            Item6 = item6;
        }

        public T1 Item1 { get; }
        public T2 Item2 { get; }
        public T3 Item3 { get; }
        public T4 Item4 { get; }
        public T5 Item5 { get; }
        public T6 Item6 { get; }
    }

    /// <summary>A value with its position in the list it came from.</summary>
    public sealed class IndexedValue<TValue, TIndex>
    {
        public IndexedValue(TValue value, TIndex index)
        {
            Value = value;
            Index = index;
        }

        public TValue Value { get; }
        public TIndex Index { get; }
    }

    /// <summary>A value with its position in the list it came from; GetValue() is the value, GetIndex() the index.</summary>
    public sealed class DoubleValuePair<TValue, TIndex>
    {
        private readonly TValue value;
        private readonly TIndex index;

        public DoubleValuePair(TValue value, TIndex index)
        {
            this.value = value;
            this.index = index;
        }

        public TValue GetValue() => value;

        public TIndex GetIndex() => index;
    }

    /// <summary>Two values, either of which may hold a sentinel meaning "not found".</summary>
    public sealed class SentinelPair<T1, T2>
    {
        public SentinelPair(T1 first, T2 second)
        {
            First = first;
            Second = second;
        }

        public T1 First { get; }
        public T2 Second { get; }
    }
}
