/*
 * Position service contract that is not CRUD-based: creation takes the device number beside the
 * position data, and listing takes a device and a time window.
 */
using Zalvotia.Ics.IndividualCombat.Records.Dtos;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.IndividualCombat.Records;

public interface IIndividualCombatPositionAppService : IApplicationService
{
    Task<IndividualCombatPositionDto> CreateAsync(string deviceNo, CreateIndividualCombatPositionDto input);
    Task<ListResultDto<IndividualCombatPositionDto>> GetListAsync(IndividualCombatPositionRequestDto input);
}
