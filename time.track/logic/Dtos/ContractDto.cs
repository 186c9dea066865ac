/*
 * A Contracts row with only its key and deletion time; EmployeeContractDto carries its IdContract.
 */
using System;
using System.ComponentModel.DataAnnotations;
using time.track.Attributes;

namespace time.track.logic.Dtos
{
    [TableName("Contracts")]
    public class ContractDto
    {
        [Key]
        public Guid IdContract { get; set; }
        public DateTime? DeletedAt { get; set; }
    }
}
