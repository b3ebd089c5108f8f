/*
 * Records and lists device positions by mapping between DTOs and IndividualCombatPosition entities
 * around the position repository.
 */
using System.Linq;
using System.Threading.Tasks;
using Zalvotia.Ics.IndividualCombat.Records.Dtos;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.IndividualCombat.Records;

public class IndividualCombatPositionAppService : IndividualCombatAppService,
    IIndividualCombatPositionAppService
{
    private readonly IIndividualCombatPositionRepository _repository;

    public IndividualCombatPositionAppService(IIndividualCombatPositionRepository repository)
    {
        _repository = repository;
    }

    public async Task<IndividualCombatPositionDto> CreateAsync(string deviceNo,
        CreateIndividualCombatPositionDto input)
    {
        // The profile sets the entity Id from RecordTime during this mapping.
        var entity = ObjectMapper.Map<CreateIndividualCombatPositionDto, IndividualCombatPosition>(input);
        // The device number goes to the repository beside the entity, and the returned entity, not
        // the mapped one, is converted back.
        entity = await _repository.InsertAsync(deviceNo, entity);
        return ObjectMapper.Map<IndividualCombatPosition, IndividualCombatPositionDto>(entity);
    }

    public async Task<ListResultDto<IndividualCombatPositionDto>> GetListAsync(
        IndividualCombatPositionRequestDto input)
    {
        // Device number and time range go straight to the repository, which does the filtering;
        // this method only maps each result into the list.
        var entities = await _repository.GetListAsync(input.DeviceNo, input.StartTime, input.EndTime);
        return new ListResultDto<IndividualCombatPositionDto>(entities
            .Select(entity => ObjectMapper.Map<IndividualCombatPosition, IndividualCombatPositionDto>(entity))
            .ToList());
    }
}
