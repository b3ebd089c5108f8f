/*
 * Data shapes for records and positions. The record output adds FromName and ToName to the From
 * and To accounts, message type and content, which the record inputs and the
 * IndividualCombatRecord entity carry without names. Position DTOs pair a RecordTime with
 * longitude and latitude under a long Id rather than a Guid. The position create input has no
 * device number, which the app service takes as a separate argument.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.IndividualCombat.Records.Dtos;

public class IndividualCombatRecordDto : EntityDto<Guid>
{
    public string FromAccount { get; set; }
    public string FromName { get; set; }
    public string ToAccount { get; set; }
    public string ToName { get; set; }
    public string MsgType { get; set; }
    public string MsgContent { get; set; }
}

public class CreateIndividualCombatRecordDto
{
    public string FromAccount { get; set; }
    public string ToAccount { get; set; }
    public string MsgType { get; set; }
    public string MsgContent { get; set; }
}

public class UpdateIndividualCombatRecordDto : CreateIndividualCombatRecordDto;

public class IndividualCombatPositionDto : EntityDto<long>
{
    public DateTime RecordTime { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
}

public class CreateIndividualCombatPositionDto
{
    public DateTime RecordTime { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
}

public class IndividualCombatPositionRequestDto
{
    public string DeviceNo { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
}
