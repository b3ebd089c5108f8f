/*
 * A create, read, update and delete service for individual combat accounts, built on the
 * framework's CrudAppService, which supplies the standard operations. Each operation is guarded by
 * its own permission policy name. The service adds GetAllListAsync, which returns every account
 * unpaged and uses the same mapping as the paged list.
 */
using Zalvotia.Ics.IndividualCombat.Accounts.Dtos;
using System;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.IndividualCombat.Accounts
{
    public class IndividualCombatAccountAppService : CrudAppService<
        IndividualCombatAccount,
        IndividualCombatAccountDto,
        Guid,
        PagedAndSortedResultRequestDto,
        CreateIndividualCombatAccountDto,
        UpdateIndividualCombatAccountDto>, IIndividualCombatAccountAppService
    {
        /// <summary>
        /// Holds the same repository instance that the constructor passes to the base class, so
        /// GetAllListAsync can query it directly.
        /// </summary>
        private readonly IIndividualCombatAccountRepository _repository;


        // override permission policy
        protected override string GetPolicyName { get; set; } = "IndividualCombat.IndividualCombatAccount";
        /// <summary>
        /// Reading one account and listing accounts share the base policy name, while create,
        /// update and delete each add a suffix to it.
        /// </summary>
        protected override string GetListPolicyName { get; set; } = "IndividualCombat.IndividualCombatAccount";
        protected override string CreatePolicyName { get; set; } = "IndividualCombat.IndividualCombatAccount.Create";
        protected override string UpdatePolicyName { get; set; } = "IndividualCombat.IndividualCombatAccount.Update";
        protected override string DeletePolicyName { get; set; } = "IndividualCombat.IndividualCombatAccount.Delete";

        public IndividualCombatAccountAppService(IIndividualCombatAccountRepository repository):base(repository)
        {
            _repository = repository;
        }
        public async Task<ListResultDto<IndividualCombatAccountDto>> GetAllListAsync()
        {
            // The permission check runs before any data is loaded, so a caller without list
            // permission triggers no query.
            await CheckGetListPolicyAsync();

            // Loads every account with no paging, sorting or filtering, so the response grows with
            // the whole table.
            var accounts = await _repository.GetListAsync();
            return new ListResultDto<IndividualCombatAccountDto>(
                await MapToGetListOutputDtosAsync(accounts)
                );
        }
    }
}
