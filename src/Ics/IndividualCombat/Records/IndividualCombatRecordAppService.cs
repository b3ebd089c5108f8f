/*
 * A create, read, update and delete service for individual combat chat records, built on the
 * framework's CrudAppService with its own permission policy names. Paged listing goes through two
 * overrides. First, the filtered query drops records whose message type is the custom element.
 * Then, after mapping, each listed record gets sender and receiver display names by matching its
 * account codes against the full account list.
 */
using Zalvotia.Ics.IndividualCombat.Accounts;
using Zalvotia.Ics.IndividualCombat.Records.Dtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.IndividualCombat.Records
{
    public class IndividualCombatRecordAppService : CrudAppService<
        IndividualCombatRecord,
        IndividualCombatRecordDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateIndividualCombatRecordDto,
        UpdateIndividualCombatRecordDto>, IIndividualCombatRecordAppService
    {
        private readonly IIndividualCombatRecordRepository _repository;
        /// <summary>
        /// Used only to resolve display names in list output.
        /// </summary>
        private readonly IIndividualCombatAccountRepository _accountRepository;

        // override permission policy
        protected override string GetPolicyName { get; set; } = "IndividualCombat.IndividualCombatRecord";
        protected override string GetListPolicyName { get; set; } = "IndividualCombat.IndividualCombatRecord";
        protected override string CreatePolicyName { get; set; } = "IndividualCombat.IndividualCombatRecord.Create";
        protected override string UpdatePolicyName { get; set; } = "IndividualCombat.IndividualCombatRecord.Update";
        protected override string DeletePolicyName { get; set; } = "IndividualCombat.IndividualCombatRecord.Delete";

        public IndividualCombatRecordAppService(IIndividualCombatRecordRepository repository, IIndividualCombatAccountRepository accountRepository) : base(repository)
        {
            _repository = repository;
            _accountRepository = accountRepository;
        }

        protected override async Task<IQueryable<IndividualCombatRecord>> CreateFilteredQueryAsync(PagedAndSortedResultRequestDto input)
        {
            var query = await base.CreateFilteredQueryAsync(input);
            // 列表时不返回类型为自定义的数据
            query = query.Where(x => x.MsgType != "TIMCustomElem");
            // The message-type filter is applied before the base class counts, sorts and pages, so
            // the total count also excludes custom-element records.
            return query;
        }
        protected override async Task<List<IndividualCombatRecordDto>> MapToGetListOutputDtosAsync(List<IndividualCombatRecord> entities)
        {
            // All accounts are fetched once per page rather than once per record. Each lookup
            // below is then a linear scan in memory.
            var accounts = await _accountRepository.GetListAsync();
            var dtos = await base.MapToGetListOutputDtosAsync(entities);
            foreach (var dto in dtos)
            {
                // If several accounts share the same code, the first one returned wins. With no
                // match, ToName keeps whatever value the base mapping gave it.
                var toAccount = accounts.FirstOrDefault(x => x.Account == dto.ToAccount);
                if (toAccount != null)
                {
                    dto.ToName = toAccount.Name;
                }
                // The sender follows the same rule: the first matching account wins, and FromName
                // is left untouched when no account matches.
                var fromAccount = accounts.FirstOrDefault(x => x.Account == dto.FromAccount);
                if (fromAccount != null)
                {
                    dto.FromName = fromAccount.Name;

                }
            }
            return dtos;
        }
    }
}
