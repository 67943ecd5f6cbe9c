/*
 * Runs the DataAnnotations validator over an object's properties and reduces its findings to a
 * flag plus one joined message.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace MideFen.Library
{
    public class EntityValidationResult
    {
        public bool HasError { get; set; }
        /// <summary>
        /// The error messages, comma-separated; "" when valid.
        /// </summary>
        public string HasErrorMessage { get; set; }
    }

    public static class DataAnnotation
    {
        /// <summary>
        /// Checks every DataAnnotations attribute of entity's properties.
        /// </summary>
        public static EntityValidationResult ValidateEntity<T>(T entity)
        {
            var errors = new List<ValidationResult>();
            // true checks every attribute, not only Required; a null entity throws from
            // ValidationContext.
            Validator.TryValidateObject(entity, new ValidationContext(entity), errors, true);
            return new EntityValidationResult
            {
                HasError = errors.Count > 0,
                HasErrorMessage = string.Join(", ", errors.Select(e => e.ErrorMessage))
            };
        }
    }
}
