using DinkToPdf.Contracts;
using System.Collections.Generic;
using GalleRex.GalleRex.Models;
using Microsoft.Extensions.Configuration;

namespace GalleRex.GalleRex.Data
{
    /// <summary>
    /// Issues the activity-closure certificate of a taxpayer, through the taxpayer certificate's
    /// flow with its own method and template.
    /// </summary>
    public class CertidaoAtividadeDAO : CertidaoNegativaContribuinteDAO
    {
        public CertidaoAtividadeDAO(IConfiguration configuration, IConverter converter) : base(configuration, converter)
        {
            TituloCertidao = "Certidão de Baixa de Atividade - ";
        }

        public IEnumerable<CertidaoNegativaContribuinte> EmitirCertidaoBaixaAtividade(string cpfcnpj, string tipoRetorno = "pdf")
        {
            return EmitirCertidaoNegativaContribuinte(cpfcnpj, tipoRetorno, "EmitirCertidaoBaixaAtividade", "Auxiliares/CertidaoBaixaAtividade.html");
        }
    }
}
