/*
 * Builds an email field and a password field from ValidatableObject and its rules, then checks
 * both Validate's result and the messages in Errors. An empty email breaks both rules, and the
 * messages come in the order the rules were added. "password" is refused as weak, while
 * "Passw0rd", which adds a capital and a digit, passes.
 */
using WeldeLor.Validators;
using WeldeLor.Validators.Rules;
using Xunit;

namespace WeldeLor.Tests
{
    /// <summary>The account forms refuse empty or invalid fields with the validators' messages.</summary>
    public class ValidatorsTests
    {
        [Fact]
        public void FieldsAreRefusedWithTheMessagesOfTheRulesTheyBreak()
        {
            var email = new ValidatableObject<string>();
            email.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "required" });
            email.Validations.Add(new IsValidEmailRule<string> { ValidationMessage = "invalid" });
            var password = new ValidatableObject<string>();
            password.Validations.Add(new IsStrongPasswordRule { ValidationMessage = "weak" });

            email.Value = "";
            Assert.False(email.Validate());
            Assert.Equal(new[] { "required", "invalid" }, email.Errors);

            email.Value = "user@example.com";
            password.Value = "password";
            Assert.True(email.Validate());
            Assert.False(password.Validate());
            Assert.Equal(new[] { "weak" }, password.Errors);

            password.Value = "Passw0rd";
            Assert.True(password.Validate());
        }
    }
}
