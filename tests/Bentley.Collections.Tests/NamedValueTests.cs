using System;
using System.Collections.Generic;
using Bentley.Collections;
using Xunit;

namespace Bentley.Collections.Tests
{
    public class NamedValueTests
    {
        class Speed { }

        [KeyName("Shared")]
        class First { }

        [KeyName("Shared")]
        class Second { }

        class Bag : OptimizedDictionary<object> { }

        [Fact]
        public void AccessorStoresTypedValuesInExtendedParameters()
        {
            IExtendedParameters parameters = NamedValueAccessor<Speed, int>.CreateExtendedParametersContaining(5);
            Assert.Equal(5, NamedValueAccessor<Speed, int>.GetFrom(parameters));
            Assert.Equal(5, parameters[typeof(Speed).FullName]);

            // Marker types with the same KeyName share one slot.
            NamedValueAccessor<First, string>.SetIn(parameters, "one");
            Assert.Equal("one", NamedValueAccessor<Second, string>.GetFrom(parameters));

            IExtendedParameters copy = ExtendedParameters.Create(parameters);
            NamedValueAccessor<Speed, int>.RemoveFrom(parameters);
            int value;
            Assert.False(NamedValueAccessor<Speed, int>.TryGetFrom(parameters, out value));
            Assert.False(NamedValueAccessor<Speed, int>.IsContainedIn(parameters));
            Assert.True(NamedValueAccessor<Speed, int>.TryGetFrom(copy, out value));
            Assert.Equal(5, value);
        }

        [Fact]
        public void AccessorErrorsAreReported()
        {
            IExtendedParameters parameters = ExtendedParameters.Create();
            Assert.Throws<KeyNotFoundException>(() => NamedValueAccessor<Speed, int>.GetFrom(parameters));
            Assert.Throws<KeyNotFoundException>(() => parameters["missing"]);
            Assert.Throws<ArgumentNullException>(() => NamedValueAccessor<Speed, int>.GetFrom((IExtendable)null));
            Assert.Throws<ArgumentNullException>(() => ExtendedParameters.Create(null, 1));
            Assert.Throws<ArgumentException>(() => new KeyName(""));
        }

        [Fact]
        public void OptimizedDictionaryGrowsFromArrayToDictionary()
        {
            Bag bag = new Bag();
            for (int i = 0; i < 20; i++)
                bag.Add("k" + i, i);
            bag["k3"] = "three";
            Assert.True(bag.Remove("k0"));

            Assert.Equal(19, bag.Count);
            Assert.Equal("three", bag["k3"]);
            Assert.Contains(19, bag.Values);
            Assert.Throws<ArgumentException>(() => bag.Add("k1", 0));
            Assert.Equal(0, OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(null).Count);
        }

        [Fact]
        public void OptimizedDictionaryValuesContainsValuesThatCannotBeOrdered()
        {
            Bag bag = new Bag();
            Speed speed = new Speed();
            bag.Add("s", speed);
            Assert.False(bag.Values.Contains(new Speed()));
            Assert.True(bag.Values.Contains(speed));
        }
    }
}
