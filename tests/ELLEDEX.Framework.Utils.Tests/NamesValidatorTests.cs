using Xunit;

namespace ELLEDEX.Framework.Utils.Tests
{
    public class NamesValidatorTests
    {
        [Fact]
        public void CorrectFieldDropsInvalidCharactersAndPrefixesLeadingDigit()
        {
            Assert.Equal("I1stName", NamesValidator.CorrectField(" 1st Name! "));
            Assert.Equal("Customer_Id", NamesValidator.CorrectField("Customer-_Id"));
            Assert.Equal(string.Empty, NamesValidator.CorrectField("$%&"));
        }

        [Fact]
        public void CorrectFieldWithMaxLengthTruncatesCorrectedName()
        {
            // The prefix is added before truncating: 12345 becomes I12345, which is cut to four
            // characters as I123.
            Assert.Equal("I123", NamesValidator.CorrectField("12345", 4));
            Assert.Equal("abc", NamesValidator.CorrectField("a b.c", 10));
            Assert.Equal(string.Empty, NamesValidator.CorrectField("abc", 0));
        }

        [Fact]
        public void IsValidRejectsReservedWordsAndBadNames()
        {
            Assert.True(NamesValidator.IsValid("CUSTOMER_ID"));
            Assert.False(NamesValidator.IsValid("Begin"));
            Assert.False(NamesValidator.IsValid("1abc"));
            Assert.False(NamesValidator.IsValid("a b"));
            Assert.False(NamesValidator.IsValid(" "));
            Assert.False(NamesValidator.IsValid(null));
        }

        [Fact]
        public void DotsAndSpacesVariantsKeepTheirSeparator()
        {
            Assert.Equal("PARENT.FIELD", NamesValidator.CorrectFieldLeaveDots("PARENT.FIELD-"));
            Assert.Equal("First Name", NamesValidator.CorrectFieldLeaveSpace("First Name?"));
            Assert.True(NamesValidator.IsValidLeaveDots("PARENT.FIELD"));
            Assert.False(NamesValidator.IsValidLeaveDots("PARENT FIELD"));
            Assert.True(NamesValidator.IsValidLeaveSpace("First Name"));
            Assert.False(NamesValidator.IsValidLeaveSpace("ALL"));
            Assert.True(NamesValidator.IsValidLeaveReservedWordsAndDots("ALL.ANY"));
            // The collection-type check is expected to accept @ and $ as well as a dot followed by
            // a reserved word.
            Assert.True(NamesValidator.IsValidCollectionType("@ITEMS$.ALL"));
        }
    }
}
