/*
 * Defines the AutoMapper maps between combat accounts, records and positions and their DTOs.
 */
using System;
using AutoMapper;
using Zalvotia.Ics.IndividualCombat.Accounts;
using Zalvotia.Ics.IndividualCombat.Accounts.Dtos;
using Zalvotia.Ics.IndividualCombat.Records;
using Zalvotia.Ics.IndividualCombat.Records.Dtos;

namespace Zalvotia.Ics.IndividualCombat;

public class IndividualCombatApplicationAutoMapperProfile : Profile
{
    public IndividualCombatApplicationAutoMapperProfile()
    {
        CreateMap<IndividualCombatAccount, IndividualCombatAccountDto>();
        // MemberList.Source makes validation require every input DTO member to be mapped, not
        // every entity member.
        CreateMap<CreateIndividualCombatAccountDto, IndividualCombatAccount>(MemberList.Source);
        CreateMap<UpdateIndividualCombatAccountDto, IndividualCombatAccount>(MemberList.Source);

        // FromName and ToName are left unset by this map.
        CreateMap<IndividualCombatRecord, IndividualCombatRecordDto>()
            .ForMember(x => x.FromName, options => options.Ignore())
            .ForMember(x => x.ToName, options => options.Ignore());
        CreateMap<CreateIndividualCombatRecordDto, IndividualCombatRecord>(MemberList.Source);
        CreateMap<UpdateIndividualCombatRecordDto, IndividualCombatRecord>(MemberList.Source);

        CreateMap<IndividualCombatPosition, IndividualCombatPositionDto>();
        // Id becomes RecordTime in whole Unix seconds: a UTC time of 00:01:40 on 1970-01-01 gives
        // 100, and non-UTC kinds are shifted by the local offset first.
        CreateMap<CreateIndividualCombatPositionDto, IndividualCombatPosition>(MemberList.Source)
            .ForMember(x => x.Id,
                options => options.MapFrom((s, d) => new DateTimeOffset(s.RecordTime).ToUnixTimeSeconds()));
    }
}
