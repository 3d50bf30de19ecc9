/*
 * These tests pin down NameUtil's rules: what a valid name is under each NameConfig,
 * case-insensitive clashes for new names and renames, and ReplaceInvalidChars producing valid
 * names.
 */
using System.Linq;
using Xunit;
using Zenranix.Modeler.Common;

namespace Zenranix.Modeler.Tests.Names
{
    public class NameUtilTests
    {
        [Fact]
        public void A_name_is_an_identifier_that_is_no_reserved_word()
        {
            // Under Strict, a name may hold letters, digits and '_', but it may not start with a
            // digit or be a reserved word.
            Assert.True(NameUtil.IsValidName(NameConfig.Strict, "Order_2").Successful);
            Assert.True(NameUtil.IsValidName(NameConfig.Strict, "_order").Successful);
            Assert.False(NameUtil.IsValidName(NameConfig.Strict, "2Order").Successful);
            Assert.False(NameUtil.IsValidName(NameConfig.Strict, "Order-line").Successful);
            Assert.False(NameUtil.IsValidName(NameConfig.Strict, "class").Successful);
            // AllowReservedWordsConfig lets "class" through.
            Assert.True(NameUtil.IsValidName(NameConfig.AllowReservedWordsConfig, "class").Successful);
        }

        [Fact]
        public void The_config_relaxes_or_limits_the_rules()
        {
            Assert.False(NameUtil.IsValidName(NameConfig.Strict, "").Successful);
            Assert.True(NameUtil.IsValidName(new NameConfig { AllowEmpty = true }, "").Successful);
            Assert.False(NameUtil.IsValidName(NameConfig.Strict, "Sales order").Successful);
            Assert.True(NameUtil.IsValidName(new NameConfig { AllowSpaces = true }, "Sales order").Successful);
            Assert.True(NameUtil.IsValidName(new NameConfig { AllowEverything = true }, "1 & 2").Successful);
            // 256 characters is one more than StrictMaxLength255 allows; the 255-character
            // substring passes.
            var tooLong = new string('a', 256);
            Assert.False(NameUtil.IsValidName(NameConfig.StrictMaxLength255, tooLong).Successful);
            Assert.True(NameUtil.IsValidName(NameConfig.StrictMaxLength255, tooLong.Substring(1)).Successful);
        }

        [Fact]
        public void A_new_name_must_not_clash_ignoring_case_but_a_rename_may_keep_its_own_name()
        {
            var existing = new[] { "Order", "Customer" };
            // "order" clashes with "Order" even though the case differs, and the error message
            // quotes the new name.
            var clash = NameUtil.ValidateNewName("order", NameConfig.Strict, existing);
            Assert.False(clash.Successful);
            Assert.Contains("order", clash.ErrorMessage);
            Assert.True(NameUtil.ValidateNewName("Invoice", NameConfig.Strict, existing).Successful);
            // A rename may change only the case of its own name. Renaming to another existing
            // name, even in a different case, fails.
            Assert.True(NameUtil.ValidateRename("Order", "ORDER", NameConfig.Strict, existing).Successful);
            Assert.False(NameUtil.ValidateRename("Order", "customer", NameConfig.Strict, existing).Successful);
            // The name is also checked for validity, not only for clashes.
            Assert.False(NameUtil.ValidateNewName("Not valid", NameConfig.Strict, Enumerable.Empty<string>()).Successful);
        }

        [Fact]
        public void Invalid_characters_are_replaced_so_the_result_is_a_valid_name()
        {
            // With true, the space is dropped and '!' becomes '_'. With false, the space becomes
            // '_' and the leading digit gets '_' in front.
            Assert.Equal("Inprogress_", NameUtil.ReplaceInvalidChars("In progress!", true));
            Assert.Equal("_2_items", NameUtil.ReplaceInvalidChars("2 items", false));
            Assert.True(NameUtil.IsValidName(NameConfig.Strict, NameUtil.ReplaceInvalidChars("My image.png", false)).Successful);
        }
    }
}
