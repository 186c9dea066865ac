/*
 * A ReasonsContingent row keyed by IdReasonsContingent, holding an IdReasons Guid, the key name
 * used by ReasonDto.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("ReasonsContingent")]
    public class ReasonContingentDto
    {
        [Key]
        public Guid IdReasonsContingent { get; set; }
        public Guid IdReasons { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
