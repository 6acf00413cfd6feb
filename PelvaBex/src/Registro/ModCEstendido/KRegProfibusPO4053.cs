/*
 * Holds the setup of a PO4053 fieldbus master: its module position, an optional redundant partner
 * position, and six operand ranges. The ranges cover master A, master B, redundancy and slave
 * diagnostics, errors and control. The constructor seeds the ranges with back-to-back defaults,
 * and the Set* methods check a new starting operand against a template before storing it.
 * MontaRegistroEspecializado and DesmontaRegistroEspecializado write and read one byte layout in
 * the same field order, so a field added to one must be added to the other at the same place.
 * Verification tests the six ranges against every relation range in the inherited list and against
 * each other. The update-time estimate is a linear sum over the bytes and relations that list
 * uses, grouped by operand type.
 */
#region Using

using System;
using System.Collections;

using Drabevex;
using PelvaBex;
using PelvaBex.ReferenciaCruzada;
using PelvaBex.Registro.ModuloC;

using PelvaBex.Verificador;

#endregion Using

namespace PelvaBex.Registro.ModCEstendido
{

   /// <summary>
   /// Esta classe implementa as informações do registro de configuração do PO4053
   /// </summary>
   public class KRegProfibusPO4053 : KRegProfibus
   {

      #region Métodos Publicos

      #region Construtor

      /// <summary>
      /// </summary>
      public KRegProfibusPO4053()
      {
         // Both positions start at 0. Zero is also a valid redundant position, so whether a
         // partner exists is decided by the IsPossuiRedundante flag and not by this value.
         m_byPosicao = 0;
         m_byPosicaoRedundante = 0;


         // Default ranges are laid out back to back. Master A starts at %M200 with 30 operands and
         // master B starts at 200+30=230. B ends where redundancy starts (230+30=260), and
         // 260+16=276 starts the slave range. Its 75 operands end before %M360, where the errors
         // begin, so the defaults do not collide with each other.
         m_fopDiagMestreA.SetDrabevexInicial("%M200");
         m_fopDiagMestreA.SetTamanho(TAMANHO_FAIXA_OPER_DIAG_MESTRE_A);

         m_fopDiagMestreB.SetDrabevexInicial("%M230");
         m_fopDiagMestreB.SetTamanho(TAMANHO_FAIXA_OPER_DIAG_MESTRE_B);

         m_fopDiagRedundante.SetDrabevexInicial("%M260");
         m_fopDiagRedundante.SetTamanho(TAMANHO_FAIXA_OPER_DIAG_REDUNDANTE);

         m_fopDiagSlave.SetDrabevexInicial("%M276");
         m_fopDiagSlave.SetTamanho(TAMANHO_FAIXA_OPER_DIAG_SLAVES);

         m_fopErros.SetDrabevexInicial("%M360");
         m_fopErros.SetTamanho(TAMANHO_FAIXA_OPER_ERROS);

         // The control range is the only one in the %A family, matching the %A0 template in
         // GetConsistenciaOperInicialControle, and it holds a single operand.
         m_fopControle.SetDrabevexInicial("%A0000");
         m_fopControle.SetTamanho(TAMANHO_FAIXA_OPER_CONTROLE);
      }
      #endregion Construtor


      #region ReferenciaCruzada

      /// <summary>
      /// Este método implementa os itens de referencia cruzada do PB e PB CX.
      /// Os drabevexs dos scalings de entrada e saída e da config. do PR são tratados nas suas respectivas classes.
      /// pois foram aproveitados do modulo A
      /// </summary>
      /// <param name="xrefLista">lista de itens de referencia cruzada</param>
      public override void ReferenciaCruzadaEspecializada( KXRefLista xrefLista)
      {
         // Creates a write-access cross-reference entry for each operand range, tagged with this
         // record's ID. A search for an operand in any of the six ranges can then be traced back
         // to this configuration.
         KXRefUnitModCEstendido umodXref = new KXRefUnitModCEstendido();

         umodXref.SetTela( GetIDRegistro());
         umodXref.SetTipoAcesso(KXRefUnit.TipoAcesso.taAcessoEscrita);
         umodXref.SetFaixaDrabevex( m_fopDiagMestreA);
         string strControle = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS");
         // Every entry uses the same IDS_XREF_DIAGNOSTICO template with module name and position.
         // Only the localized range label passed as the third argument changes from one entry to
         // the next.
         string strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         string strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

         umodXref.SetFaixaDrabevex( m_fopDiagMestreB);
         strControle = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS");
         strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

         umodXref.SetFaixaDrabevex( m_fopDiagRedundante);
         strControle = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS");
         strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

         umodXref.SetFaixaDrabevex( m_fopDiagSlave);
         strControle = KStringTable.GetInstance().GetString("IDS_DIAGNOSTICO_ESCRAVOS_PROFIBUS");
         strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

         umodXref.SetFaixaDrabevex( m_fopErros);
         strControle = KStringTable.GetInstance().GetString("IDS_ERROS_PROFIBUS");
         strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

         umodXref.SetFaixaDrabevex( m_fopControle);
         strControle = KStringTable.GetInstance().GetString("IDS_CONTROLE_PROFIBUS");
         strModelo = KStringTable.GetInstance().GetString("IDS_XREF_DIAGNOSTICO");
         strObservacao = string.Format(strModelo, GetNomeModulo(), GetPosicao(), strControle);
         umodXref.SetObservacao( strObservacao);
         xrefLista.Add( umodXref );

      }
      #endregion ReferenciaCruzada

      #region Montagem e Desmontagem

      #region SubstituicaoDrabevex

      /// <summary>
      /// Este método implementa a substituição de drabevex do registro de configuração específico do PB
      /// </summary>
      /// <param name="opcoes">Fonte e destino da substituição</param>
      public override void SubstituirDrabevexEspecializado( KOpcoesSubstituicao opcoes )
      {
         // Applies the same substitution options to all six ranges one by one, so an operand
         // replacement across the program also moves these ranges. The ranges do not depend on
         // each other, so their order here does not matter.
         m_fopDiagMestreA.Substituir( opcoes );
         m_fopDiagMestreB.Substituir( opcoes );
         m_fopDiagRedundante.Substituir( opcoes );
         m_fopDiagSlave.Substituir( opcoes );
         m_fopErros.Substituir( opcoes );
         m_fopControle.Substituir( opcoes );
      }
      #endregion SubstituicaoDrabevex

      #region Montagem e Desmontagem do Registro

      #region Verificação do Registro
      /// <summary>
      /// Verificação do Registro do PO4053
      /// </summary>
      public override void VerificarRegistroEspecializado( KListaDeOcorrVerificacao ocorrLista)
      {

         KOcorrVerificacaoUnitModCEstendido umodOcorr = new KOcorrVerificacaoUnitModCEstendido();

         umodOcorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
         umodOcorr.SetTela( GetIDRegistro() );

         // First pass: every relation in the inherited list is tested against each of the six
         // ranges. With n relations this makes 6n overlap tests, and each overlapping pair adds
         // one error entry.
         for( int i=0; i<m_AListaRelacoes.Count; i++)
         {
            verificarFaixasEspeciaisComRelacoes( i, m_fopDiagMestreA, "IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS", ocorrLista);
            verificarFaixasEspeciaisComRelacoes( i, m_fopDiagMestreB, "IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS", ocorrLista);
            verificarFaixasEspeciaisComRelacoes( i, m_fopDiagRedundante, "IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS", ocorrLista);
            verificarFaixasEspeciaisComRelacoes( i, m_fopDiagSlave, "IDS_DIAGNOSTICO_ESCRAVOS_PROFIBUS", ocorrLista);
            verificarFaixasEspeciaisComRelacoes( i, m_fopErros, "IDS_ERROS_PROFIBUS", ocorrLista);
            verificarFaixasEspeciaisComRelacoes( i, m_fopControle, "IDS_CONTROLE_PROFIBUS", ocorrLista);
         }

         // Second pass: each range is compared with the other five, pairs the relation loop above
         // never covers.
         verificarFaixasEspeciais( m_fopDiagMestreA, "IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS", ocorrLista);
         verificarFaixasEspeciais( m_fopDiagMestreB, "IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS", ocorrLista);
         verificarFaixasEspeciais( m_fopDiagRedundante, "IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS", ocorrLista);
         verificarFaixasEspeciais( m_fopDiagSlave, "IDS_DIAGNOSTICO_ESCRAVOS_PROFIBUS", ocorrLista);
         verificarFaixasEspeciais( m_fopErros, "IDS_ERROS_PROFIBUS", ocorrLista);
         verificarFaixasEspeciais( m_fopControle, "IDS_CONTROLE_PROFIBUS", ocorrLista);
      }

      /// <summary>
      /// Adds a tovErro entry when the operand range of relation iRelacao overlaps fop. The message
      /// gets module name, position, the relation number and the localized range label. The number
      /// is iRelacao+1, so the first relation in the list shows as 1. The list element is cast to
      /// KRelacoesProfibus, so an element of any other type throws InvalidCastException.
      /// </summary>
      private void verificarFaixasEspeciaisComRelacoes( int iRelacao,
                                                        KFaixaDrabevex fop,
                                                        string strIDFaixaEspecial,  
                                                        KListaDeOcorrVerificacao ocorrLista )
      {
         KOcorrVerificacaoUnitModCEstendido umodOcorr = new KOcorrVerificacaoUnitModCEstendido();
         umodOcorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
         umodOcorr.SetTela( GetIDRegistro() );

         if( ((KRelacoesProfibus)m_AListaRelacoes[iRelacao]).GetFaixaDrabevex().IsFaixaSobrePoe( fop ) )
         {
            string strFaixa     = KStringTable.GetInstance().GetString(strIDFaixaEspecial);

            string strModelo = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXA_DRABEVEX_PROFIBUS_DIAGNOSTICO");
            string strDescricao = string.Format( strModelo, GetNomeModulo(), GetPosicao(), ((iRelacao + 1)), strFaixa);
            umodOcorr.SetDescricao( strDescricao);
            ocorrLista.Add( umodOcorr );

         }

      }
      /// <summary>
      /// Compares fop with each of the other five ranges. The range under check is recognized by
      /// its string ID and not by reference, so the ID passed must be one of the six literals used
      /// below. With any other ID, fop would also be compared with itself.
      /// </summary>
      private void verificarFaixasEspeciais( KFaixaDrabevex fop,
                                             string strIDFaixaEspecial,
                                             KListaDeOcorrVerificacao ocorrLista )
      {
         if( strIDFaixaEspecial != "IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopDiagMestreA, "IDS_DIAGNOSTICO_MESTRE_A_PROFIBUS",
                                                        ocorrLista);
         }

         if( strIDFaixaEspecial != "IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopDiagMestreB, "IDS_DIAGNOSTICO_MESTRE_B_PROFIBUS",
                                                        ocorrLista);
         }

         if( strIDFaixaEspecial != "IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopDiagRedundante, "IDS_DIAGNOSTICO_REDUNDANCIA_PROFIBUS",
                                                        ocorrLista);
         }
         if( strIDFaixaEspecial != "IDS_DIAGNOSTICO_ESCRAVOS_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopDiagSlave, "IDS_DIAGNOSTICO_ESCRAVOS_PROFIBUS",
                                                        ocorrLista);
         }
         if( strIDFaixaEspecial != "IDS_ERROS_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopErros, "IDS_ERROS_PROFIBUS",
                                                        ocorrLista);
         }
         if( strIDFaixaEspecial != "IDS_CONTROLE_PROFIBUS")
         {
            verificarFaixasEspeciaisComFaixasEspeciais( fop, strIDFaixaEspecial,
                                                        m_fopControle, "IDS_CONTROLE_PROFIBUS",
                                                        ocorrLista);
         }
      }
      /// <summary>
      /// Adds one tovErro entry when fopA overlaps fopB, with both localized labels in the message
      /// in the order given, so the range under check is named first.
      /// </summary>
      private void verificarFaixasEspeciaisComFaixasEspeciais( KFaixaDrabevex fopA,
                                                      string strIDFaixaEspecialA,
                                                      KFaixaDrabevex fopB,
                                                      string strIDFaixaEspecialB,
                                                      KListaDeOcorrVerificacao ocorrLista )
      {
         KOcorrVerificacaoUnitModCEstendido umodOcorr = new KOcorrVerificacaoUnitModCEstendido();
         umodOcorr.SetTipo(KOcorrVerificacaoUnit.TipoOcorrVerific.tovErro);
         umodOcorr.SetTela(GetIDRegistro());

         if( fopA.IsFaixaSobrePoe( fopB ) )//Caso as faixas se sobreponham
         {
            string strFaixa1     = KStringTable.GetInstance().GetString(strIDFaixaEspecialA);
            string strFaixa2 = KStringTable.GetInstance().GetString(strIDFaixaEspecialB);

            string strModelo = KStringTable.GetInstance().GetString("IDS_ERRO_FAIXAS_PROFIBUS_DIAGNOSTICO");
            string strDescricao = string.Format( strModelo, GetNomeModulo(), GetPosicao(), strFaixa1, strFaixa2 );
            umodOcorr.SetDescricao( strDescricao);
            ocorrLista.Add( umodOcorr );

         }
      }
      #endregion Verificação do Registro

      #region Desmontagem do Registro

      /// <summary>
      /// Desmontagem do registro de configuração específico do PB.
      /// </summary>
      /// <param name="pby">ponteiro do vetor montado</param>
      /// <param name="iPos">posição que deverá ser desmontada</param>
      protected override int DesmontaRegistroEspecializado( ref byte[] pby, int iPos)
      {
         // Reads the fields in exactly the order MontaRegistroEspecializado writes them, moving
         // iPos past each one. It returns the index just after the last relation read, so the
         // caller can go on from there.
         m_byPosicao = pby[iPos++];
         m_byPosicaoRedundante = pby[iPos++];

         // The offset object reads its own bytes at iPos but does not move iPos, hence the
         // explicit +4. A change to its size needs this step and the matching +4 in
         // MontaRegistroEspecializado updated together.
         m_cOffSetPb.Desmontar( ref pby, iPos );
         iPos +=  4;

         string strNomeArquivoPB="";
         // Zero bytes are skipped instead of ending the name, which drops the padding written by
         // MontaRegistroEspecializado. Bytes 'P','B',0,0,... give "PB". All
         // NUM_MAX_CARACTERES_ARQ_PB bytes are consumed either way, so the next field always
         // starts at the same offset.
         for ( int i=0; i < NUM_MAX_CARACTERES_ARQ_PB; i++ )
         {
            if ( pby[iPos] !=  0)
               strNomeArquivoPB = strNomeArquivoPB + Convert.ToChar( pby[iPos] );
            iPos++;
         }

         SetNomeArquivoPB( strNomeArquivoPB);

         // One KDrabevex instance is reused for all six starting operands. Each Desmonta4b call
         // overwrites it from the next 4 bytes and returns the position after them.
         KDrabevex oper = new KDrabevex();

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopDiagMestreA.SetDrabevexInicial( oper);

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopDiagMestreB.SetDrabevexInicial( oper);

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopDiagRedundante.SetDrabevexInicial( oper);

         // The list is emptied before relations are read back, so unpacking into an existing
         // record replaces its relations instead of adding to them.
         m_AListaRelacoes.Clear();

         // The relation count is stored big-endian in two bytes, high byte first: bytes 0x00,0x03
         // give 3, and bytes 0x01,0x02 give 258.
         ushort QtdeRelacoes = (ushort)((pby[iPos] << 8) + pby[iPos + 1]);
         iPos+=2;

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopErros.SetDrabevexInicial( oper);

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopControle.SetDrabevexInicial( oper);

         iPos = oper.Desmonta4b(ref pby, iPos);
         m_fopDiagSlave.SetDrabevexInicial( oper);
         // Only the slave diagnostic range carries its size in the record, big-endian like the
         // relation count. The other five keep the sizes set in the constructor.
         m_fopDiagSlave.SetTamanho( (pby[iPos] << 8) + pby[iPos + 1]);
         iPos+=2;

         // Only bit 0 of the flag byte counts: 0x01 and 0xFF both mean a redundant partner, while
         // 0x00 and 0xFE mean none.
         SetPossuiRedundante( Convert.ToBoolean(pby[iPos++] & 0x01) );

         // The reserved bytes are stepped over without being read, matching the zeros
         // MontaRegistroEspecializado writes.
         for( int i = 0; i < QTD_BYTES_RESERVADOS; i++ )
            iPos++;

         // Each relation parses itself from iPos and returns where it stopped, so the length of a
         // relation is decided by KRelacoesProfibus. Each one then goes into the inherited list
         // through AdicionarRelacao.
         for ( int i=0 ; i<QtdeRelacoes; i++ ) 
         { 
            KRelacoesProfibus relProfibus = new KRelacoesProfibus(); 
            iPos = relProfibus.Desmontar( ref pby, iPos); 
            AdicionarRelacao( relProfibus); 
         }
         return  iPos ;
      }
      #endregion

      #region Montagem do Registro

      /// <summary>
      /// Montagem do Registro de configuração do PO4053, faixa D0002 à D0002+REGC2_PROFIBUS_PONTO_TAMANHO-1
      /// </summary>
      protected override int MontaRegistroEspecializado(ref byte[] pby, int iPos)
      {
         pby[iPos++] =  m_byPosicao;
         // Without redundancy the field holds NAO_REDUNDANTE (255), whatever m_byPosicaoRedundante
         // contains, so an old partner position is not written out.
         if ( IsPossuiRedundante() )
            pby[iPos++] =  m_byPosicaoRedundante;
         else
            pby[iPos++] = NAO_REDUNDANTE;
         m_cOffSetPb.Monta( ref pby, iPos );
         iPos += 4;
         string strNomeArquivoPB = GetNomeArquivoPB();
         // Exactly QTD_MAX_CARACTERES_NOME (8) bytes are written. A 3-character name gives its 3
         // bytes plus 5 zeros, and a longer name is cut after 8 characters. Each char is cast to
         // byte, so only its low 8 bits are kept.
         for( int i =0; i < QTD_MAX_CARACTERES_NOME; i++ )
            if( i >= strNomeArquivoPB.Length )
                pby[iPos++] = 0;
         else
            pby[iPos++] = (byte) strNomeArquivoPB[i];

         // Each Monta4b writes a starting operand in 4 bytes and returns the next position. These
         // three come before the relation count, the same order DesmontaRegistroEspecializado
         // reads them in.
         iPos = m_fopDiagMestreA.GetDrabevexInicial().Monta4b(ref pby, iPos);
         iPos = m_fopDiagMestreB.GetDrabevexInicial().Monta4b(ref pby, iPos);
         iPos = m_fopDiagRedundante.GetDrabevexInicial().Monta4b(ref pby, iPos);

         // The relation count is written as two big-endian bytes. The casts keep only the low 16
         // bits, so 258 becomes 0x01,0x02, and 65536 would be written as 0x00,0x00.
         pby[iPos++] = (byte)( m_AListaRelacoes.Count >> 8 );
         pby[iPos++] = (byte)( m_AListaRelacoes.Count );

         iPos = m_fopErros.GetDrabevexInicial().Monta4b(ref pby, iPos);
         iPos = m_fopControle.GetDrabevexInicial().Monta4b(ref pby, iPos);

         iPos = m_fopDiagSlave.GetDrabevexInicial().Monta4b(ref pby, iPos);
         // The slave range size goes high byte then low byte, which DesmontaRegistroEspecializado
         // reads back with the same shift.
         pby[iPos++] = (byte)( m_fopDiagSlave.GetTamanho() >> 8 );
         pby[iPos++] = (byte)( m_fopDiagSlave.GetTamanho());

         // The flag is written as 0x01 or 0x00, and the reader looks only at bit 0.
         if( IsPossuiRedundante())
            pby[iPos++] = 0x01;
         else
            pby[iPos++] = 0x00;


         // Nine zero bytes fill the reserved area, so the fixed part of the record always has the
         // same length.
         for( int i = 0; i < QTD_BYTES_RESERVADOS; i++ )
            pby[iPos++] = 0x00;

         return  iPos ;
      }

      #endregion Montagem do Registro

      #endregion Montagem e Desmontagem

      #endregion Montagem e Desmontagem do Registro

      #region TemposAtualizacao
      /// <summary>
      /// Este método implementa a rotina de calculo do tempo de atualizacao do PO4053
      /// </summary>
      public override double GetTempoAtualização()
      {
         double dbTempoTotalUSeg;

         // Linear estimate: a base time plus, for each operand group, a cost per byte and a cost
         // per relation. toMemoriaInterna and toMemoriaRetentiva share one pair of rates, and
         // toBlocoAuxiliarOctal and toMemoriaSaida share the other. Example: one relation using 10
         // bytes of toMemoriaInterna gives 1.4 + 10×0.003 + 1×0.016 = 1.446, and the method
         // returns 1446.
         dbTempoTotalUSeg = TEMPO_PROCESSAMENTO_PROFIBUS_MS +
                           (getQtdBytesOperRelacoes( KDrabevex.TipoDrabevex.AL_MEM ) +
                           getQtdBytesOperRelacoes( KDrabevex.TipoDrabevex.AL_INT )  ) *
                           TEMPO_PROCESSAMENTO_BYTE_MEM_INT +
                           (getQtdBytesOperRelacoes( KDrabevex.TipoDrabevex.AL_AUX  ) +
                           getQtdBytesOperRelacoes( KDrabevex.TipoDrabevex.AL_OCT )  ) *
                           TEMPO_PROCESSAMENTO_BYTE_AUX_OCT +
                           (getQtdRelacoesUsamOper( KDrabevex.TipoDrabevex.AL_MEM ) +
                           getQtdRelacoesUsamOper( KDrabevex.TipoDrabevex.AL_INT )) *
                           TEMPO_PROCESSAMENTO_RELACAO_MEM_INT +
                           (getQtdRelacoesUsamOper( KDrabevex.TipoDrabevex.AL_AUX ) +
                           getQtdRelacoesUsamOper( KDrabevex.TipoDrabevex.AL_OCT ) ) *
                           TEMPO_PROCESSAMENTO_RELACAO_AUX_OCT;

         // The sum is multiplied by 1000 before it is returned. With an empty relation list only
         // the base time remains, so the result is 1400.
         return dbTempoTotalUSeg * 1000.0;
      }

      #endregion TemposAtualizacao


      #region SET's e GET's

      #region Posicao

      /// <summary>
      /// </summary>
      /// <returns>Posicao</returns>
      public override byte GetPosicao()
      {
         return m_byPosicao ;
      }


      /// <summary>
      /// </summary>
      /// <param name="byPosicao">Posicao desejada</param>
      /// <returns>true-> posicao válida false->posição inválida</returns>
      public override bool SetPosicao( byte byPosicao )
      {
         // Accepts 0 to 39. Any other value leaves the position unchanged and returns false.
         // Because the minimum is 0, the lower test never rejects a byte.
         if(    byPosicao < POSICAO_MINIMA_PO4053
             || byPosicao > POSICAO_MAXIMA_PO4053 )
            return false;

         m_byPosicao = byPosicao ;
         return true;
      }

      /// <summary>
      /// </summary>
      /// <returns>Posicao da redundancia</returns>
      public override byte GetPosicaoRedundante()
      {
         return m_byPosicaoRedundante ;
      }


      /// <summary>
      /// </summary>
      /// <param name="byPosicao">Posicao desejada</param>
      /// <returns>true-> posicao válida false->posição inválida</returns>
      public override bool SetPosicaoRedundante( byte byPosicao )
      {
         // A value outside 0 to 39 is still accepted when it equals NAO_REDUNDANTE. For example,
         // 40 returns false, while 255 is stored and returns true.
         if(    byPosicao < POSICAO_MINIMA_PO4053 ||
                byPosicao > POSICAO_MAXIMA_PO4053 )
            if( byPosicao != NAO_REDUNDANTE)
               return false;

         m_byPosicaoRedundante = byPosicao ;
         return true;
      }
      #endregion POSICAO

      /// <summary>
      /// </summary>
      /// <returns>Nome do Módulo: PO4053</returns>
      public override string GetNomeModulo()
      {
         // Module name inserted into every cross-reference and verification message built in this
         // class.
         return "PO4053";
      }

      /// <summary>
      /// O método GetIDRegistro retorna o identificador do registro de
      /// configuração.
      /// </summary>
      /// <returns>Identificador do registro.</returns>
      public override KRegistro.IDRegistrosModC GetIDRegistro()
      {
         // This ID is also set as the screen of every cross-reference and verification entry
         // created here.
         return KRegistro.IDRegistrosModC.idRegC2ProfibusPonto;
      }
      #endregion

      #region Drabevex

      #region InicioFaixa
      /// <summary>
      /// Este método estabelece o valor do drabevex inicial das informações de diagnostico
      /// do mestre A.
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagMestreA( KDrabevex oper)
      {
         // The operand must first pass the template check from
         // GetConsistenciaOperInicialDiagMestreA. If it fails, the stored range is untouched and
         // false is returned; otherwise the result of SetDrabevexInicial is returned.
         if( !GetConsistenciaOperInicialDiagMestreA().ConsisteDrabevex( oper))
            return false;

         return m_fopDiagMestreA.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// do mestre A..
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialDiagMestreA()
      {
         // Each call builds a new checker holding the single template %M0, and ConsisteDrabevex
         // decides which operands that template admits.
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         consisteDrabevex.AddstrDrabevex( "%M0");
         return consisteDrabevex;
      }

      /// <summary>
      /// Este método estabelece o valor do drabevex inicial das informações de diagnostico
      /// do mestre B.
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagMestreB( KDrabevex oper)
      {
         // Same two-step rule as master A: template check first, and the stored range changes only
         // if the check passes.
         if( !GetConsistenciaOperInicialDiagMestreB().ConsisteDrabevex( oper))
            return false;

         return m_fopDiagMestreB.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// do mestre B..
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialDiagMestreB()
      {
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         consisteDrabevex.AddstrDrabevex( "%M0");
         return consisteDrabevex;
      }

      /// <summary>
      /// Este método estabelece o valor do drabevex inicial das informações de diagnostico
      /// do mestre redundante.
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagRedundante( KDrabevex oper)
      {
         // Same check-then-store rule, applied to the redundancy diagnostic range.
         if( !GetConsistenciaOperInicialDiagRedundante().ConsisteDrabevex( oper))
            return false;

         return m_fopDiagRedundante.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// do mestre redundante.
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialDiagRedundante()
      {
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         consisteDrabevex.AddstrDrabevex( "%M0");
         return consisteDrabevex;
      }


      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial das informações de diagnostico
      /// do mestre A.
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagMestreA( string strOper)
      {
         // Parses the text first, and text that is not a valid operand returns false before any
         // template check. The KDrabevex overload then does the check and the store.
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialDiagMestreA( oper);
      }

      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial das informações de diagnostico
      /// do mestre B.
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagMestreB( string strOper)
      {
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialDiagMestreB( oper);
      }

      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial das informações de diagnostico
      /// do mestre redundante.
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagRedundante( string strOper)
      {
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialDiagRedundante( oper);
      }

      /// <summary>
      /// Este método estabelece o valor do drabevex inicial das informações de diagnostico
      /// dos escravos.
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagEscravos( KDrabevex oper)
      {
         // Template check first; the slave range keeps its current size, and only its starting
         // operand changes.
         if( !GetConsistenciaOperInicialDiagEscravos().ConsisteDrabevex( oper))
            return false;

         return m_fopDiagSlave.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// dos escravos.
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialDiagEscravos()
      {
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         consisteDrabevex.AddstrDrabevex( "%M0");
         return consisteDrabevex;
      }

      /// <summary>
      /// Este método estabelece o valor do drabevex inicial dos erros
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialErros( KDrabevex oper)
      {
         // Same check-then-store rule, for the error range.
         if( !GetConsistenciaOperInicialErros().ConsisteDrabevex( oper))
            return false;

         return m_fopErros.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// dos erros.
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialErros()
      {
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         consisteDrabevex.AddstrDrabevex( "%M0");
         return consisteDrabevex;
      }

      /// <summary>
      /// Este método estabelece o valor do drabevex inicial do controle
      /// </summary>
      /// <param name="oper"> Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialControle( KDrabevex oper)
      {
         // Same check-then-store rule, but against the %A template.
         if( !GetConsistenciaOperInicialControle().ConsisteDrabevex( oper))
            return false;

         return m_fopControle.SetDrabevexInicial( oper );
      }

      /// <summary>
      /// Este método retorna a consistência a ser feita no drabevex do PO4053
      /// de controle.
      /// </summary>
      public KConsisteDrabevex GetConsistenciaOperInicialControle()
      {
         KConsisteDrabevex consisteDrabevex = new KConsisteDrabevex();

         // %A0 instead of %M0, so a control operand must belong to the same family as its default
         // %A0000.
         consisteDrabevex.AddstrDrabevex( "%A0");
         return consisteDrabevex;
      }

      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial das informações de diagnostico
      /// dos escravos.
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialDiagEscravos( string strOper)
      {
         // Parse, then delegate to the KDrabevex overload; a parse failure returns false.
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialDiagEscravos( oper);
      }

      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial dos erros
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialErros( string strOper)
      {
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialErros( oper);
      }

      /// <summary>
      /// Este método estabelece o valor da string drabevex inicial do controle
      /// </summary>
      /// <param name="strOper"> String Drabevex a ser usado no PO4053</param>
      /// <return> Se a consistência foi realizada ou não</return>
      public bool SetOperInicialControle( string strOper)
      {
         KDrabevex oper = new KDrabevex();

         if( oper.SetDrabevex( strOper ) == false)
            return false;

         return SetOperInicialControle( oper);
      }



      #endregion InicioFaixa

      #region Faixa


      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperDiagMestreA()
      {
         // Returns a clone and not the stored range, so the caller gets its own object.
         return m_fopDiagMestreA.Clone();
      }

      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperDiagMestreB()
      {
         return m_fopDiagMestreB.Clone();
      }

      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperDiagRedundante()
      {
         return m_fopDiagRedundante.Clone();
      }

      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperDiagEscravos()
      {
         return m_fopDiagSlave.Clone();
      }

      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperErros()
      {
         return m_fopErros.Clone();
      }

      /// <returns>Retorna a faixa de drabevex para uso no Kernel</returns>
      public KFaixaDrabevex GetFaixaOperControle()
      {
         return m_fopControle.Clone();
      }


      #endregion Faixa

      #endregion Drabevex

      #region Clone
      /// <summary>
      /// este método retorna uma cópia do módulo em questão
      /// </summary>
      public override KRegistro Clone()
      {
         // MemberwiseClone copies reference fields as references, so the list and the six ranges
         // are replaced with their own clones to keep the copy from sharing them with this record.
         // ArrayList.Clone is shallow, so both lists still hold the same relation objects.
         KRegProfibusPO4053 regDestino = (KRegProfibusPO4053) this.MemberwiseClone();
         regDestino.m_AListaRelacoes = (ArrayList) this.m_AListaRelacoes.Clone();
         regDestino.m_fopDiagMestreA = this.m_fopDiagMestreA.Clone();
         regDestino.m_fopDiagMestreB = this.m_fopDiagMestreB.Clone();
         regDestino.m_fopDiagRedundante = this.m_fopDiagRedundante.Clone();
         regDestino.m_fopDiagSlave = this.m_fopDiagSlave.Clone();
         regDestino.m_fopErros = this.m_fopErros.Clone();
         regDestino.m_fopControle = this.m_fopControle.Clone();
         return regDestino;
      }
      #endregion Clone
      #endregion Métodos Públicos

      #region Atributos Privados

      /// <summary>
      /// Marker written in place of the redundant position when there is no redundancy. It is also
      /// the one value outside 0 to 39 that SetPosicaoRedundante accepts.
      /// </summary>
      private static readonly byte NAO_REDUNDANTE = 255;

      /// <summary>
      /// Module position, limited to 0 to 39 by SetPosicao, and written as the first byte of the
      /// record.
      /// </summary>
      private byte m_byPosicao; 
      private byte m_byPosicaoRedundante;

      /// <summary>
      /// The six operand ranges. Each one is packed as a 4-byte starting operand, and only
      /// m_fopDiagSlave also packs its size.
      /// </summary>
      private KFaixaDrabevex m_fopDiagMestreA = new KFaixaDrabevex();
      private KFaixaDrabevex m_fopDiagMestreB = new KFaixaDrabevex();
      private KFaixaDrabevex m_fopDiagRedundante = new KFaixaDrabevex();
      private KFaixaDrabevex m_fopDiagSlave = new KFaixaDrabevex();
      private KFaixaDrabevex m_fopErros = new KFaixaDrabevex();
      private KFaixaDrabevex m_fopControle = new KFaixaDrabevex();

      /// <summary>
      /// Bloco de 4 bytes de offset do PB, gravado logo apos as posicoes.
      /// </summary>
      private KOffSetProfibus m_cOffSetPb = new KOffSetProfibus();

      #region constantes

      /// <summary>
      /// Valid range for both the position and the redundant position.
      /// </summary>
      private static readonly byte POSICAO_MINIMA_PO4053 = 0;
      private static readonly byte POSICAO_MAXIMA_PO4053 = 39;
      /// <summary>
      /// Width in bytes of the name field in the packed record.
      /// </summary>
      private static readonly byte QTD_MAX_CARACTERES_NOME = 8;

      /// <summary>
      /// Range lengths set in the constructor. All except the slave length stay fixed, because
      /// unpacking restores only the slave size.
      /// </summary>
      private static readonly byte TAMANHO_FAIXA_OPER_DIAG_MESTRE_A = 30;
      private static readonly byte TAMANHO_FAIXA_OPER_DIAG_MESTRE_B = 30;
      private static readonly byte TAMANHO_FAIXA_OPER_DIAG_REDUNDANTE = 16;
      private static readonly byte TAMANHO_FAIXA_OPER_CONTROLE = 1;
      private static readonly byte TAMANHO_FAIXA_OPER_ERROS = 2;
      private static readonly byte TAMANHO_FAIXA_OPER_DIAG_SLAVES = 75;


      /// <summary>
      /// Zero bytes at the end of the fixed part, written by MontaRegistroEspecializado and skipped
      /// by DesmontaRegistroEspecializado.
      /// </summary>
      private static readonly byte QTD_BYTES_RESERVADOS = 9;


      /// <summary>
      /// Base time added once per estimate. The four rates below are multiplied by byte and
      /// relation counts in GetTempoAtualização.
      /// </summary>
      private static readonly double TEMPO_PROCESSAMENTO_PROFIBUS_MS = 1.4;

      private static readonly double TEMPO_PROCESSAMENTO_BYTE_MEM_INT = 0.003;
      private static readonly double TEMPO_PROCESSAMENTO_BYTE_AUX_OCT = 0.0023;

      private static readonly double TEMPO_PROCESSAMENTO_RELACAO_MEM_INT = 0.016;
      private static readonly double TEMPO_PROCESSAMENTO_RELACAO_AUX_OCT = 0.018;


      #endregion 

      #endregion Atributos Privados
   } //Fim KRegProfibusPO4053
}//Fim namespace PelvaBex.Registro.ModCEstendido
